/*
 * View model for the dialog that manages one report's statistics. It supplies the dialog texts and
 * keeps the item list in the same order as the statistics grid's columns. It also applies add,
 * remove and move operations to the report. New items are clones of a chosen template and get a
 * default unit when they support one. Each add or remove is written to the audit trail.
 */
using VelleNix.Units;
using MT.Cloud.Common;
using LORRIRIA.Reports.DSViewStates;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;


namespace LORRIRIA.Reports.Statistics
{
    public class StatisticsManagementVM : ReportItemManagementVM<StatTypes.Statistic, MTStatisticsView>
    {
        public StatisticsManagementVM(MTStatisticsView report) : base(report, "Item.Name", true)
        {
        }

        public override string DialogTitle
        {
            get
            {
                return string.Format(Properties.StatisticsRes.StatsWindowTitleFormat, this.Report.Title);
            }
        }

        public override string ItemListHeaderText
        {
            get
            {
                return Properties.StatisticsRes.CurrentStatistics;
            }
        }

        public override string PropertiesHeaderText
        {
            get
            {
                return Properties.Resources.Options;
            }
        }

        public override string SelectionDialogTitle
        {
            get
            {
                return Properties.Resources.AddStatistic;
            }
        }

        public override string NoneAddedText
        {
            get
            {
                return Properties.StatisticsRes.NoStatisticsAdded;
            }
        }

        public override string NoneSelectedText
        {
            get
            {
                return Properties.StatisticsRes.NoStatisticSelected;
            }
        }

        /// <summary>
        /// Holds the distinct units of the visible dataset view states. PopulatePotentialUnits
        /// rebuilds it, and CreateNewItem uses it as the first source of a default unit.
        /// </summary>
        private ObservableCollection<Unit> _units;
        public ObservableCollection<Unit> Units
        {
            get
            {
                return this._units;
            }
            private set
            {
                this._units = value;
            }
        }

        protected override void PopulateItemsOverride()
        {
            var columns = (Report.Content as Grid.StatisticsWindow).StatGrid.Columns.ToList();
            var statistics = new List<Tuple<int, int>>();
            // The first two grid columns are not statistics. Their display indices are saved so
            // they can be subtracted out below, and statistic i maps to column i + 2.
            int[] indices = new int[] { columns[0].DisplayIndex, columns[1].DisplayIndex };
            columns = columns.Skip(2).ToList();
            for (var i = 0; i < Report.Statistics.Count; i++)
            {
                // Pairs each statistic index with its target list position. Example: fixed columns
                // at display 0 and 1 and a statistic column at display 4 give position 4 − 2 = 2.
                // If a fixed column sat at display 5 instead, the same statistic would get 4 − 1 =
                // 3.
                statistics.Add(new Tuple<int, int>(i, columns[i].DisplayIndex - indices.Count(a => a < columns[i].DisplayIndex)));
            }
            bool isSorted;
            // Passes repeat until no item needs moving, because each Move shifts the positions of
            // other items within the same pass.
            do
            {
                isSorted = true;
                for (int index = 0; index < Items.Count; index++)
                {
                    var i = Report.Statistics.IndexOf(Items[index].Item);
                    // Single throws unless exactly one pair matches, so every listed item must
                    // belong to Report.Statistics.
                    var pair = statistics.Single(a => a.Item1 == i);
                    if (index != pair.Item2)
                    {
                        Items.Move(index, pair.Item2);
                        isSorted = false;
                    }
                }
            } while (!isSorted);
            // Units are refreshed after ordering, each time the items are populated.
            PopulatePotentialUnits();
        }

        protected virtual void PopulatePotentialUnits()
        {
            // Only visible dataset view states add units, and Distinct drops repeats.
            var units = Report.Children.OfType<DatasetViewState>().Where(a => a.Visible).Select(a => a.Unit);
            Units = new ObservableCollection<Unit>(units.Distinct());
        }

        protected override IEnumerable<StatTypes.Statistic> GetCurrentReportItems()
        {
            return Report.Statistics;
        }

        protected override void ProcessAddItem(StatTypes.Statistic item)
        {
            // The statistic is added to the report first. The audit entry and the usage record
            // then use the item's current name.
            Report.Statistics.Add(item);
            Security.Secure.WriteToAuditTrail(String.Format(Properties.AuditTrailRes.AddedStatisticToReportFormat, item.Name, Report.Title));
            UsageStatistics.StatisticsManager.UsageStats.AppendStatisticUse(item);
        }

        protected override void ProcessRemoveItem(StatTypes.Statistic item)
        {
            Report.Statistics.Remove(item);
            Security.Secure.WriteToAuditTrail(String.Format(Properties.AuditTrailRes.RemovedStatisticFromReportFormat, item.Name, Report.Title));
        }

        protected override void ProcessMove(int oldIndex, int newIndex)
        {
            // Reorders grid columns, not the report's statistic list. The column of the item at
            // oldIndex takes the display index of the column of the item at newIndex.
            var columns = (Report.Content as Grid.StatisticsWindow).StatGrid.Columns.ToList();
            int[] indices = new int[] { columns[0].DisplayIndex, columns[1].DisplayIndex };
            columns = columns.Skip(2).ToList();

            var oldStatIndex = Report.Statistics.IndexOf(Items[oldIndex].Item);
            var newStatIndex = Report.Statistics.IndexOf(Items[newIndex].Item);

            var oldDisplayIndex = columns[oldStatIndex].DisplayIndex;
            var newDisplayIndex = columns[newStatIndex].DisplayIndex;

            var column = columns.FirstOrDefault(a => a.DisplayIndex == oldDisplayIndex);
            if (column != null)
                column.DisplayIndex = newDisplayIndex;
        }

        protected override StatTypes.Statistic CreateNewItem(StatTypes.Statistic selectedItem)
        {
            // The selected item is a template. Cloning leaves it unchanged and gives the report
            // its own instance.
            var newItem = selectedItem.Clone() as StatTypes.Statistic;
            var setUnitDefault = newItem as StatTypes.ISetUnitDefault;
            // Only statistics that implement ISetUnitDefault get a unit. All others are returned
            // as plain clones.
            if (setUnitDefault != null)
            {
                // Prefers the first visible dataset unit and falls back to the unit of the
                // report's first child. If the report has no children, null is passed to
                // SetUnitDefault.
                var unit = Units.FirstOrDefault();
                if (unit == null)
                    if (Report.Children.Any())
                        unit = Report.Children.First().Unit;
                setUnitDefault.SetUnitDefault(unit);
            }

            return newItem;
        }

        protected override MTControls.ViewModels.ViewModelBase<StatTypes.Statistic> GetItemVM(StatTypes.Statistic item)
        {
            // Each statistic is wrapped in a new StatisticVM instance.
            return new StatisticVM(item);
        }
    }
}
