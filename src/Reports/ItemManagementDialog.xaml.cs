/*
 * Code-behind for the item list dialog. On load it can run the view model's add command once and
 * then focuses the first list entry. Closing disposes the view model before the window closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MTControls;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// Interaction logic for ItemManagementDialog.xaml
    /// </summary>
    public partial class ItemManagementDialog : IconlessWindow
    {
        public ItemManagementDialog()
        {
            InitializeComponent();
        }

        private void window_Loaded(object sender, RoutedEventArgs e)
        {
            var avm = DataContext as IAddRemove;
            if (avm != null)
            {
                // Passes the window itself as the command parameter so the add step can use it as
                // the owner of its selection dialog.
                if (avm.AddOnLoad)
                    avm.AddCommand.Execute(this);
            }

            if (lst.HasItems)
            {
                // The container can be null if it has not been generated yet, so focus is
                // attempted only when one exists.
                ListBoxItem item = lst.ItemContainerGenerator.ContainerFromIndex(0) as ListBoxItem;
                if (item != null)
                    item.Focus();
            }
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            var dvm = DataContext as IDisposable;
            if (dvm != null)
                dvm.Dispose();
            Close();
        }
    }
}
