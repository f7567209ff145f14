/*
 * Drives the dialog for managing a graph's value lines. It supplies dialog texts from resources,
 * lists the report's ValueLines and builds an editor view model suited to each line's kind. It
 * also adds lines to and removes them from the report. Each add or remove of a non-null line is
 * written to the audit trail with the line's name and the report title. The base class receives
 * the report and the property path "Item.FullLabel".
 */
namespace LORRIRIA.Reports.Graph
{
    using System.Collections.Generic;
    using MTControls.ViewModels;
    using Properties;

    public sealed class ValueLinePropertiesVM : ReportItemManagementVM<ValueLine, MTGraph>
    {
        public ValueLinePropertiesVM(MTGraph report)
            : base(report, "Item.FullLabel")
        {
        }

        #region Text

        public override string DialogTitle
        {
            // When no report is set, the title is formatted with an empty string.
            get { return string.Format(Properties.LineManagementRes.ManageLinesTitleFormat, this.Report != null ? this.Report.Title : string.Empty); }
        }
        public override string ItemListHeaderText
        {
            get { return Properties.Resources.ValueLines; }
        }
        public override string PropertiesHeaderText
        {
            get { return Properties.LineManagementRes.LineProperties; }
        }
        public override string SelectionDialogTitle
        {
            get { return Properties.Resources.AddValueLine; }
        }
        public override string NoneAddedText
        {
            get { return Properties.LineManagementRes.NoLinesAdded; }
        }
        public override string NoneSelectedText
        {
            get { return Properties.LineManagementRes.NoLineSelected; }
        }

        #endregion

        #region Methods

        protected override IEnumerable<ValueLine> GetCurrentReportItems()
        {
            // Null when no report is set.
            return this.Report != null ? this.Report.ValueLines : null;
        }

        protected override ViewModelBase<ValueLine> GetItemVM(ValueLine item)
        {
            // The first matching test wins, so the order of these checks decides which view model
            // a line gets.
            if (item is FixedValueLine)
            {
                return new FixedValueLineVM(item as FixedValueLine);
            }
            else if (item is MeanKineticTemperatureValueLine)
            {
                // Channel-selecting view models receive the report's Providers.
                return new MKTChannelSelectValueLineVM(item as MeanKineticTemperatureValueLine, this.Report.Providers);
            }
            else
            {
                if (item is MultiChannelCalculatedValueLine)
                {
                    return new MultiChannelSelectValueLineVM(item as MultiChannelCalculatedValueLine, this.Report.Providers);
                }
                else
                {
                    // Every line not matched above is handled as single-channel; the as-cast
                    // yields null for any other type.
                    return new SingleChannelSelectValueLineVM(item as SingleChannelCalculatedValueLine, this.Report.Providers);
                }
            }
        }

        protected override void ProcessAddItem(ValueLine item)
        {
            if (item != null)
            {
                // The line is added to the report first; the audit entry is written afterwards.
                this.Report.ValueLines.Add(item);
                LORRIRIA.Security.Secure.WriteToAuditTrail(string.Format(Properties.AuditTrailRes.AddedValueLineToReportFormat, item.Name, this.Report.Title));
            }
        }

        protected override void ProcessRemoveItem(ValueLine item)
        {
            if (item != null)
            {
                // Removal mirrors adding: the collection changes first, then the audit entry is
                // written.
                this.Report.ValueLines.Remove(item);
                LORRIRIA.Security.Secure.WriteToAuditTrail(string.Format(Properties.AuditTrailRes.RemovedValueLineFromReportFormat, item.Name, this.Report.Title));
            }
        }

        #endregion
    }
}
