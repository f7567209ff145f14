using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace LORRIRIA
{
    /// <summary>
    /// A data grid whose column layout (order, widths and sort) can be read and restored as a
    /// whole. ColumnInfoChanged is raised when the user reorders, resizes or sorts a column.
    /// </summary>
    public class CustomDataGrid : DataGrid
    {
        public event EventHandler ColumnInfoChanged;

        public CustomDataGrid()
        {
            AddHandler(Thumb.DragCompletedEvent, new DragCompletedEventHandler(Thumb_DragCompleted));
        }

        /// <summary>
        /// Reading gives the current layout. Assigning applies a layout to the columns of the same
        /// header and takes its sort as the grid's sort; it raises no ColumnInfoChanged.
        /// </summary>
        public ObservableCollection<ColumnInfo> ColumnInfo
        {
            get
            {
                return new ObservableCollection<ColumnInfo>(Columns.Select(c => new ColumnInfo
                {
                    Header = Convert.ToString(c.Header),
                    DisplayIndex = c.DisplayIndex,
                    Width = c.ActualWidth,
                    SortDirection = c.SortDirection
                }));
            }
            set
            {
                List<string> headers = Columns.Select(c => Convert.ToString(c.Header)).ToList();
                int[] displayIndices = LORRIRIA.ColumnInfo.GetDisplayIndices(headers, value);
                Items.SortDescriptions.Clear();
                // Placed from the first display index on, so each move leaves the ones before it in
                // place.
                foreach (int i in Enumerable.Range(0, headers.Count).OrderBy(i => displayIndices[i]))
                {
                    DataGridColumn column = Columns[i];
                    column.DisplayIndex = displayIndices[i];
                    ColumnInfo info = value.FirstOrDefault(a => a.Header == headers[i]);
                    if (info == null)
                        continue;
                    if (info.Width > 0)
                        column.Width = info.Width;
                    column.SortDirection = info.SortDirection;
                    if (info.SortDirection.HasValue)
                        Items.SortDescriptions.Add(new SortDescription(column.SortMemberPath, info.SortDirection.Value));
                }
            }
        }

        protected override void OnColumnReordered(DataGridColumnEventArgs e)
        {
            base.OnColumnReordered(e);
            OnColumnInfoChanged();
        }

        protected override void OnSorting(DataGridSortingEventArgs eventArgs)
        {
            base.OnSorting(eventArgs);
            OnColumnInfoChanged();
        }

        /// <summary>
        /// A column is resized by dragging the gripper of its header.
        /// </summary>
        private void Thumb_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            var thumb = e.OriginalSource as Thumb;
            if (thumb != null && thumb.TemplatedParent is DataGridColumnHeader)
                OnColumnInfoChanged();
        }

        private void OnColumnInfoChanged()
        {
            ColumnInfoChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// The saved layout of one grid column.
    /// </summary>
    [Serializable]
    public class ColumnInfo
    {
        public string Header { get; set; }
        public int DisplayIndex { get; set; }
        public double Width { get; set; }
        public ListSortDirection? SortDirection { get; set; }

        /// <summary>
        /// The display index of each of the columns (by header, in column order) under a saved
        /// layout: the columns the layout names come first, in its order, then the others in
        /// column order; so the indices are 0 to n - 1 even when the layout names columns the grid
        /// no longer has, or misses new ones.
        /// </summary>
        internal static int[] GetDisplayIndices(IList<string> headers, IEnumerable<ColumnInfo> layout)
        {
            // OrderBy is stable, so columns with no saved entry keep their column order.
            List<int> order = Enumerable.Range(0, headers.Count).OrderBy(i =>
            {
                ColumnInfo info = layout.FirstOrDefault(a => a.Header == headers[i]);
                return info == null ? int.MaxValue : info.DisplayIndex;
            }).ToList();
            var displayIndices = new int[headers.Count];
            for (int d = 0; d < order.Count; ++d)
                displayIndices[order[d]] = d;
            return displayIndices;
        }
    }
}
