using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Controls;
using System.Windows.Data;
using LORRIRIA.Reports.DSViewStates;

namespace LORRIRIA.Reports.Grid
{
    /// <summary>
    /// A report that shows its series side by side in a grid, one row per reading time.
    /// </summary>
    [Serializable]
    public class MTGrid : MTReport
    {
        [NonSerialized]
        private IList<MelbeMexGridRow> _rows;
        // Held as object, so the type loads where WPF is absent.
        [NonSerialized]
        private object _content;

        public MTGrid()
        {
        }

        protected MTGrid(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override ReportType Type
        {
            get { return ReportType.Grid; }
        }

        /// <summary>
        /// The rows of the grid, built from the series when first read and again when series come or go.
        /// </summary>
        public IList<MelbeMexGridRow> Rows
        {
            get { return _rows ?? (_rows = BuildRows(Children)); }
        }

        /// <summary>
        /// The grid control that shows the report: the time, then one column per series.
        /// </summary>
        public override object View
        {
            get
            {
                if (_content == null)
                {
                    _content = new DataGrid { AutoGenerateColumns = false, IsReadOnly = true };
                    BuildColumns();
                }
                return _content;
            }
        }

        protected override void ViewStateAdded(IList<ViewStateBase> addedViews)
        {
            Refresh();
        }

        protected override void ViewStateRemoved(IList<ViewStateBase> removedViews)
        {
            Refresh();
        }

        private void Refresh()
        {
            _rows = null;
            OnPropertyChanged("Rows");
            if (_content != null)
                BuildColumns();
        }

        private void BuildColumns()
        {
            var grid = (DataGrid)_content;
            grid.Columns.Clear();
            grid.Columns.Add(new DataGridTextColumn { Header = Properties.Resources.DateAndTime, Binding = new Binding("Time") { StringFormat = Children.DateFormat } });
            for (int i = 0; i < Children.Count; ++i)
                grid.Columns.Add(new TaggableDataGridTextColumn { Index = i, Tag = Children[i], Header = Children[i].ChannelHeaderText, Binding = new Binding("Values[" + i + "].Value") { StringFormat = Children[i].ValueStringFormat } });
            grid.ItemsSource = Rows;
        }

        /// <summary>
        /// One row per distinct time of the series, earliest first; a row holds each series'
        /// reading at its time, or null where that series has none.
        /// </summary>
        public static IList<MelbeMexGridRow> BuildRows(IList<ViewStateBase> series)
        {
            var rows = new List<MelbeMexGridRow>();
            foreach (KeyValuePair<DateTime, DBox[]> readings in ReadingsByTime(series))
                rows.Add(new MelbeMexGridRow(readings.Key, readings.Value));
            return rows;
        }

        /// <summary>
        /// Each distinct time of the series, earliest first, with the reading of each series at
        /// that time (null where the series has none).
        /// </summary>
        public static SortedList<DateTime, DBox[]> ReadingsByTime(IList<ViewStateBase> series)
        {
            var rows = new SortedList<DateTime, DBox[]>();
            for (int s = 0; s < series.Count; ++s)
            {
                IList<DateTime> times = series[s].Time;
                IList<DBox> values = series[s].Values;
                for (int i = 0; i < times.Count && i < values.Count; ++i)
                {
                    DBox[] row;
                    if (!rows.TryGetValue(times[i], out row))
                        rows.Add(times[i], row = new DBox[series.Count]);
                    row[s] = values[i];
                }
            }
            return rows;
        }
    }
}
