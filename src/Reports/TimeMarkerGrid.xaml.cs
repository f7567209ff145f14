/*
 * Rebuilds the marker summary grid whenever the control's data context changes. The control is
 * visible only for a TimeMarkerCollection with at least one marker. The date format comes from the
 * MTReport held by the enclosing ItemsControl. Markers are listed in time order, each with the
 * time elapsed since the one before it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using VelleNix;
using VelleNix.Reports;
using LORRIRIA.Reports;
using System.Linq;


namespace LORRIRIA.Reports
{
    /// <summary>
    /// Interaction logic for TimeMarkerGrid.xaml
    /// </summary>
    public partial class TimeMarkerGrid : UserControl
    {
        public TimeMarkerGrid()
        {
            InitializeComponent();
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var collection = DataContext as TimeMarkerCollection;
            if (collection != null && collection.Markers.Count > 0)
            {
                Visibility = Visibility.Visible;
                var itemsControl = Helpers.FindParent<ItemsControl>(this);
                // Without an enclosing ItemsControl holding an MTReport there is no date format,
                // so the grid's rows are left as they were.
                if(itemsControl == null)
                {
                    return;
                }

                MTReport report = itemsControl.DataContext as MTReport;
                if(report == null)
                {
                    return;
                }

                List<TimeMarkerSummary> summaries = new List<TimeMarkerSummary>();
                string label;
                DateTime time;
                TimeSpan diff;
                string format = report.Children.DateFormat;
                TimeMarker previousMarker = null;

                // Sorting by UTC keeps every difference non-negative. For markers at 10:00, 10:05
                // and 10:20, the elapsed column reads 0, 5 and 15 minutes, the first always being
                // zero.
                foreach(var marker in collection.Markers.OrderBy(a=>a.Time.ToUniversalTime()))
                {
                    label = marker.Label;
                    time = marker.Time.ToUniversalTime();
                    if(previousMarker == null)
                    {
                        diff = TimeSpan.Zero;
                    }
                    else
                    {
                        diff = time - previousMarker.Time.ToUniversalTime();
                    }

                    summaries.Add(new TimeMarkerSummary(label, time.ToLocalTime(), format, diff));
                    previousMarker = marker;
                }
                grid.ItemsSource = summaries;
            }
            else
            {
                // A null data context, a non-collection or an empty collection hides the whole
                // control.
                Visibility = Visibility.Collapsed;
            }
        }
    }
}
