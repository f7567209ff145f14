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
        /// The summary grids are built again whenever a marker is added or removed, while the
        /// dialog is open.
        /// </summary>
        private void window_Loaded(object sender, RoutedEventArgs e)
        {
            var markers = ((TimeMarkerCollectionVM)DataContext).Item.Markers;
            System.Collections.Specialized.NotifyCollectionChangedEventHandler refresh = (s, args) => summary.Items.Refresh();
            markers.CollectionChanged += refresh;
            Closed += (s, args) => markers.CollectionChanged -= refresh;
        }
    }
}
