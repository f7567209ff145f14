/*
 * Keeps a statistics grid in step with its report, with one row per series and one column per
 * statistic. Each column binds to the result that each row's Stats holds under the statistic's
 * unique name. The constructor builds the rows and columns from the current collections and only
 * then subscribes to both. The handlers then add or remove rows, and add or remove each row's
 * result together with the matching column.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Statistics;
using LORRIRIA.Reports.Statistics.StatTypes;

namespace LORRIRIA.Reports.Grid
{
    /// <summary>
    /// The grid of a statistics report. Columns 0 and 1 show whether the series is visible and its
    /// name; column i + 2 belongs to the report's statistic i and follows additions and removals.
    /// </summary>
    public partial class StatisticsWindow : UserControl
    {
        private readonly MTStatisticsView _report;
        private readonly ObservableCollection<StatisticsGridRow> _rows = new ObservableCollection<StatisticsGridRow>();

        public StatisticsWindow(MTStatisticsView report)
        {
            InitializeComponent();
            _report = report;
            StatGrid.Columns[1].Header = Properties.Resources.ChannelName;
            StatGrid.ItemsSource = _rows;

            foreach (var view in report.Children)
                _rows.Add(new StatisticsGridRow(view, report.Children.DateRangeVM, report.Statistics));
            for (int i = 0; i < report.Statistics.Count; i++)
                InsertColumn(i, report.Statistics[i]);

            report.Children.CollectionChanged += Children_CollectionChanged;
            report.Statistics.CollectionChanged += Statistics_CollectionChanged;
        }

        private void InsertColumn(int index, Statistic statistic)
        {
            var column = new DataGridTextColumn
            {
                Binding = new Binding("Stats[" + statistic.UniqueName + "].Result") { Mode = BindingMode.OneWay },
                IsReadOnly = true
            };
            BindingOperations.SetBinding(column, DataGridColumn.HeaderProperty, new Binding("Name") { Source = statistic });
            // The header is bound to the statistic's Name, so renaming a statistic renames its
            // column.
            StatGrid.Columns.Insert(index + 2, column);
        }

        private void Statistics_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (Statistic statistic in e.OldItems)
                    foreach (var row in _rows)
                        row.Remove(statistic);
                // Removed statistics are contiguous from OldStartingIndex, so removing at the same
                // column position once per item lets the next one shift into place: removing 2
                // statistics from index 1 removes column 3 twice.
                for (int i = 0; i < e.OldItems.Count; i++)
                    StatGrid.Columns.RemoveAt(e.OldStartingIndex + 2);
            }

            if (e.NewItems != null)
            {
                // Each row gets its result before the column that binds to it.
                for (int i = 0; i < e.NewItems.Count; i++)
                {
                    var statistic = (Statistic)e.NewItems[i];
                    foreach (var row in _rows)
                        row.Add(statistic);
                    // Adding NewStartingIndex + i keeps several added statistics in their
                    // collection order.
                    InsertColumn(e.NewStartingIndex + i, statistic);
                }
            }
        }

        private void Children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                // The matching rows are copied with ToList before any is removed, because removing
                // from _rows while its query is still enumerating would throw; each removed row is
                // then disposed.
                foreach (var row in _rows.Where(a => e.OldItems.Contains(a.View)).ToList())
                {
                    _rows.Remove(row);
                    row.Dispose();
                }
            }

            if (e.NewItems != null)
            {
                foreach (ViewStateBase view in e.NewItems)
                    _rows.Add(new StatisticsGridRow(view, _report.Children.DateRangeVM, _report.Statistics));
            }
        }
    }
}
