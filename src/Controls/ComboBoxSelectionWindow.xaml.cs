/*
 * Shows a modal prompt that lets the user pick one value from a supplied sequence in a combo box.
 * The static ShowDialog builds the window, shows it modally, and returns the combo box's selected
 * item only when OK has set DialogResult to true. Cancel, or closing the window any other way,
 * yields null.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace LORRIRIA.Controls
{
    /// <summary>
    /// Interaction logic for ComboBoxSelectionWindow.xaml
    /// </summary>
    public partial class ComboBoxSelectionWindow : Window
    {
        public ComboBoxSelectionWindow(System.Collections.IEnumerable options, string windowCaption, string caption)
        {
            InitializeComponent();
            Title = windowCaption;
            Caption.Text = caption;
            ComboBox.ItemsSource = options;
        }

        public static object ShowDialog(System.Collections.IEnumerable options, string windowCaption, string caption)
        {
            var window = new ComboBoxSelectionWindow(options, windowCaption, caption);
            if (window.ShowDialog() == true)
            {
                // This can still be null if OK was pressed with nothing selected, so callers
                // cannot tell that case from a cancel.
                return window.ComboBox.SelectedItem;
            }
            return null;
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }
    }
}
