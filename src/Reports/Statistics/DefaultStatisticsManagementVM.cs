/*
 * Edits the list of default statistics kept in preferences. The constructor gathers the distinct
 * units from the preference unit groups and fills Items with view models over a deep copy of the
 * stored defaults. It then writes the whole list back to Preferences on every collection change
 * and selects the first item. The overrides supply dialog texts, create new items by cloning the
 * chosen statistic, wrap items in StatisticVM, and log each add and removal to the audit trail.
 */
using VelleNix.Units;
using MTCommon;
using MTControls.ViewModels;
using LORRIRIA.Properties;
using LORRIRIA.Reports.Statistics.StatTypes;
using LORRIRIA.Security;
using System.Linq;
using System.Collections.ObjectModel;

namespace LORRIRIA.Reports.Statistics
{
    public class DefaultStatisticsManagementVM : ItemManagementVM<Statistic>
    {
        public DefaultStatisticsManagementVM() : base("Item.Name", true)
        {
            Units = new ObservableCollection<Unit>(Preferences.Units.SelectMany(a => a.Subitems.OfType<Unit>()).Distinct());

            // Items are added before the CollectionChanged handler is attached, so loading the
            // list does not write the preferences back.
            foreach (var item in Preferences.DefaultStatistics.DeepCopy())
            {
                Items.Add(this.GetItemVM(item));
            }

            // Each add, removal or move is written back to the preferences.
            Items.CollectionChanged += (sender, e) => Preferences.DefaultStatistics = new StatisticCollection(Items.Select(a => a.Item));

            // This is null when there are no default statistics.
            SelectedItem = Items.FirstOrDefault();
        }

        public override string DialogTitle
        {
            get { return OptionsRes.DefaultStatistics; }
        }

        public override string ItemListHeaderText
        {
            get { return StatisticsRes.CurrentStatistics; }
        }

        public override string PropertiesHeaderText
        {
            get { return Properties.Resources.Options; }
        }

        public override string SelectionDialogTitle
        {
            get { return Properties.Resources.AddStatistic; }
        }

        public override string NoneAddedText
        {
            get { return StatisticsRes.NoStatisticsAdded; }
        }

        public override string NoneSelectedText
        {
            get { return StatisticsRes.NoStatisticSelected; }
        }

        private ObservableCollection<Unit> _Units;
        public ObservableCollection<Unit> Units
        {
            get { return _Units; }
            private set { _Units = value; }
        }

        protected override Statistic CreateNewItem(Statistic selectedItem)
        {
            // The chosen statistic is cloned rather than added itself. The cast gives null if
            // Clone returns something other than a Statistic.
            return selectedItem.Clone() as Statistic;
        }

        protected override ViewModelBase<Statistic> GetItemVM(Statistic item)
        {
            return new StatisticVM(item);
        }

        protected override void ProcessAddItem(Statistic item)
        {
            base.ProcessAddItem(item);
            // The audit entry is written after the base processing and records the statistic's
            // name.
            Secure.WriteToAuditTrail(string.Format(AuditTrailRes.DefaultStatisticAddedFormat, item.Name));
        }

        protected override void ProcessRemoveItem(Statistic item)
        {
            base.ProcessRemoveItem(item);
            // This mirrors ProcessAddItem: the removal entry is written after base processing.
            Secure.WriteToAuditTrail(string.Format(AuditTrailRes.DefaultStatisticRemovedFormat, item.Name));
        }
    }
}
