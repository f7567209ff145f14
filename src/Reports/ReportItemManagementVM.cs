using System;
using System.Collections.Generic;
using System.Linq;
using MTControls.Enumerations;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// Use this abstract ViewModel class for displaying items on a report
    /// which can be edited.
    /// </summary>
    /// <typeparam name="TItem">Type of the items to display and edit.</typeparam>
    public abstract class ReportItemManagementVM<TItem, TReport> : ItemManagementVM<TItem>
        where TItem : class, IComparable
        where TReport : MTReport
    {
        /// <summary>
        /// Backing field for the corresponding public <see cref="Report"/> property.
        /// </summary>
        private readonly TReport _report;

        /// <summary>
        /// The report items iterator. Called only on construction.
        /// </summary>
        /// <returns>All items.</returns>
        protected abstract IEnumerable<TItem> GetCurrentReportItems();


        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="report">The report to associate the items to.</param>
        /// <param name="displayMemberPath">The display member from the coresponding
        /// <see cref="ItemVM"/>
        /// </param>
        /// <param name="canRearrange">Set to true to allow re-arranging the items.</param>
        protected ReportItemManagementVM(
            TReport report,
            string displayMemberPath,
            bool canRearrange = false)
            : base(displayMemberPath, canRearrange)
        {
            // Set before PopulateItems because the derived GetCurrentReportItems runs from this
            // constructor, before the derived constructor body, and may read Report. Fields the
            // derived constructor assigns are not set yet at that point.
            _report = report;

            PopulateItems();
        }


        /// <summary>
        /// Gets the report associated with this management instancre, specified in
        /// the constructor.
        /// </summary>
        public TReport Report
        {
            get
            {
                return _report;
            }
        }


        /// <summary>
        /// Populates the <see cref="ItemManagementVM{T}.Items"/> property with items 
        /// from the report.
        /// </summary>
        private void PopulateItems()
        {
            IEnumerable<TItem> currentItems = GetCurrentReportItems();

            // Is there any item in the report to display?
            if (currentItems != null)
            {
                // Yes.
                foreach (var item in currentItems)
                {
                    var itemVM = GetItemVM(item);
                    this.Items.Add(itemVM);
                }
            }

            // Runs after the report items are added and before selection, so items added here
            // become the default selection when the report gave none.
            PopulateItemsOverride();

            // Set to first item by default
            this.SelectedItem = this.Items.FirstOrDefault();
        }

        protected virtual void PopulateItemsOverride()
        {
        }
    }
}
