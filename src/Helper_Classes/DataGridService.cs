/*
 * Gives a DataGrid an attached SelectedItems list that mirrors the grid's selection in one
 * direction: whenever the attached list is set or the selection changes, the list is cleared and
 * refilled from the grid. Changes made to the list are not pushed back to the grid.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA.Helper_Classes
{
    public static class DataGridService
    {
        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.RegisterAttached("SelectedItems", typeof(IList), typeof(DataGridService),
            new FrameworkPropertyMetadata(null, OnSelectedItemsChanged));

        public static IList GetSelectedItems(DependencyObject d)
        {
            return (IList)d.GetValue(SelectedItemsProperty);
        }

        public static void SetSelectedItems(DependencyObject d, IList value)
        {
            d.SetValue(SelectedItemsProperty, value);
        }

        private static void OnSelectedItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The cast assumes the property is only set on a DataGrid, and any other element
            // throws InvalidCastException.
            var grid = (DataGrid)d;
            ReSetSelectedItems(grid);

            // add handler for selection changed, once per grid however often the list changes
            grid.SelectionChanged -= Grid_SelectionChanged;
            grid.SelectionChanged += Grid_SelectionChanged;
        }

        private static void Grid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ReSetSelectedItems((DataGrid)sender);
        }

        private static void ReSetSelectedItems(DataGrid grid)
        {
            var lb = GetSelectedItems(grid);
            // When the attached list is null, as after it is cleared, the handler stays attached
            // but does nothing.
            if (lb != null)
            {
                lb.Clear();
                if (grid.SelectedItems != null)
                    foreach (var o in grid.SelectedItems)
                        lb.Add(o);
            }
        }
    }
}
