/*
 * Shows the shared RealtimeAlarming alarm log as the window's data context. A checkbox mirrors the
 * IgnoreNoReadingsAlarms setting and copies each change to both the setting and RealtimeAlarming.
 * The close command and the window's Closing event both go through ProcessClose, which saves the
 * settings and hides the window instead of closing it.
 */
namespace LORRIRIA
{
    using System.Media;
    using MTControls;
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for RealtimeAlarmLogWindow.xaml
    /// </summary>
    public partial class RealtimeAlarmLogWindow : IconlessWindow
    {
        public RealtimeAlarmLogWindow()
        {
            InitializeComponent();
            // The collection is its own lock, so any other thread that changes the log while it is
            // bound must lock on that same object.
            System.Windows.Data.BindingOperations.EnableCollectionSynchronization(RealtimeAlarming.AlarmLog, RealtimeAlarming.AlarmLog);
            DataContext = RealtimeAlarming.AlarmLog;
            chkDismissNoReadings.IsChecked = Properties.Settings.Default.IgnoreNoReadingsAlarms;
        }

        /// <summary>
        /// No-readings alarms are ignored from now on, and the choice is kept in the settings.
        /// </summary>
        private void chkDismissNoReadings_Click(object sender, RoutedEventArgs e)
        {
            Properties.Settings.Default.IgnoreNoReadingsAlarms = RealtimeAlarming.IgnoreNoReadings = chkDismissNoReadings.IsChecked == true;
        }

        private void CloseCommandHandler(object sender, ExecutedRoutedEventArgs e)
        {
            ProcessClose();
        }

        protected void SelectCurrentItem(object sender, KeyboardFocusChangedEventArgs e)
        {
            ((System.Windows.Controls.ListBoxItem)sender).IsSelected = true;
        }

        private void IconlessWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling keeps this window instance alive, so it can be shown again after
            // ProcessClose hides it.
            e.Cancel = true;
            this.ProcessClose();
        }

        private void ProcessClose()
        {
            Properties.Settings.Default.Save();
            this.Hide();
        }
    }
}
