using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA.Controls
{
    /// <summary>
    /// A dialog to display a simple list and ask the user to select a single item.
    /// </summary>
    public partial class ListSelectionDialog : Window
    {
        public ListSelectionDialog(IEnumerable items, string title) : this(items, title, false)
        {
        }

        public ListSelectionDialog(IEnumerable items, string title, bool multiSelect)
        {
            InitializeComponent();
            Title = title;
            list.ItemsSource = items;
            list.SelectionMode = multiSelect ? SelectionMode.Extended : SelectionMode.Single;
        }

        /// <summary>
        /// The selected item
        /// </summary>
        public object SelectedItem
        {
            // Null until the user picks an entry; read it only after ShowDialog returns true.
            get { return list.SelectedItem; }
        }

        /// <summary>
        /// A list of all selected items
        /// </summary>
        public IList SelectedItems
        {
            // The ListBox keeps its default single selection, so this holds at most one item
            // unless SelectionMode is changed.
            get { return list.SelectedItems; }
        }

        /// <summary>
        /// Setting DialogResult closes a modally shown window, so no Close call is needed here;
        /// Cancel returns false through IsCancel.
        /// </summary>
        void btnOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
