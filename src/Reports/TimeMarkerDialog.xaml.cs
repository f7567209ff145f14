using System.Windows;
using MTControls;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// Adds, removes and edits the time markers of a report, with their summary below.
    /// </summary>
    public partial class TimeMarkerDialog : IconlessWindow
    {
        public TimeMarkerDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The summary grids are built again whenever a marker is added or removed.
        /// </summary>
        private void window_Loaded(object sender, RoutedEventArgs e)
        {
            ((TimeMarkerCollectionVM)DataContext).Item.Markers.CollectionChanged += (s, args) => summary.Items.Refresh();
        }
    }
}
