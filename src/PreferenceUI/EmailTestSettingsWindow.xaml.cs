/*
 * The interval list is filled from every EmailTestIntervalType value before the view model loads
 * its settings and becomes the data context; OK saves and closes with a true result.
 */
using System;
using System.Windows;
using LORRIRIA.Email;
using LORRIRIA.Helper_Classes;

namespace LORRIRIA.PreferenceUI
{
    /// <summary>
    /// The e-mail test page: filled from the stored settings on opening and stored on OK.
    /// </summary>
    public partial class EmailTestSettingsWindow : Window
    {
        private readonly EmailTestNotificationSettingsVM _page;

        public EmailTestSettingsWindow()
        {
            InitializeComponent();
            intervalTypes.ItemsSource = Enum.GetValues(typeof(EmailTestIntervalType));
            _page = new EmailTestNotificationSettingsVM(new ViewService(this));
            _page.LoadSettings();
            DataContext = _page;
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            _page.SaveChanges();
            DialogResult = true;
        }

        private void Recipients_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Passes this change to the shared Sync helper to keep the view model's selected
            // recipients in step with the list.
            Workflows.UI.WorkflowManagementDialog.Sync(_page.EmailRecipientsVM.SelectedItems, e);
        }
    }
}
