/*
 * Hosts a grid whose column layout is kept in preferences. Each time the grid reports a column
 * change, its current column info overwrites the stored copy; on load the stored info is
 * reapplied, or if none is stored a default descending sort is set. Requests to bring a row into
 * view are cancelled while the left mouse button is down.
 */
using LORRIRIA.DirectoryClasses;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;

namespace LORRIRIA
{
    public partial class DatasetGrid : System.Windows.Controls.UserControl
    {
        public DatasetGrid()
        {
            InitializeComponent();
        }

        protected override void OnInitialized(EventArgs e)
        {
            Loaded += new RoutedEventHandler(DatasetGrid_Loaded);
            grid.ColumnInfoChanged += new EventHandler(grid_ColumnInfoChanged);
            base.OnInitialized(e);
        }

        private void grid_ColumnInfoChanged(object sender, EventArgs e)
        {
            // The stored layout is replaced on every change, so it always reflects the last
            // change.
            Preferences.DatasetGridColumnInfo = grid.ColumnInfo;
        }

        private void DatasetGrid_Loaded(object sender, RoutedEventArgs e)
        {
            ObservableCollection<ColumnInfo> datasetGridColumnInfo = Preferences.DatasetGridColumnInfo;

            // An empty stored collection is treated as no saved layout, which falls through to the
            // default sort.
            if (datasetGridColumnInfo.Count > 0)
            {
                grid.ColumnInfo = datasetGridColumnInfo;
            }
            else if (CollectionViewSource.GetDefaultView(grid.ItemsSource) != null)
            {
                // Only reached when the items source has a default view; clearing first keeps the
                // sort descriptions from piling up.
                grid.Items.SortDescriptions.Clear();
                grid.Items.SortDescriptions.Add(new SortDescription(StringResolver.A(-1284918877), ListSortDirection.Descending));
            }
        }

        private void DataGridRow_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                // Marking the event handled stops the grid from scrolling a row into view while
                // the button is held.
                e.Handled = true;
            }
        }
    }
}
