using System;
using System.Collections.Generic;
using System.Windows;
using LORRIRIA.Alarming;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Realtime;
using LORRIRIA.Security;
using LORRIRIA.Workflows.UI;
using LORRIRIA.Workflows.VMs;
using VelleNix;

namespace LORRIRIA
{
    public partial class MainWindow : Window
    {
        private static MainWindow _current;

        private RealtimeAlarmLogWindow _alarmLogWindow;

        public MainWindow()
        {
            InitializeComponent();
            _current = this;
            RealtimeAlarming.PopupRequested += (sender, entry) => Dispatcher.BeginInvoke(new Action(() => ShowAlarm(entry)));
        }

        /// <summary>
        /// Shows a message in the main window's status line, from any thread.
        /// </summary>
        public static void WriteStatus(string status)
        {
            var window = _current;
            if (window == null)
                return;
            window.Dispatcher.BeginInvoke(new Action(() => window.statusText.Text = status));
        }

        /// <summary>
        /// Adds an error to the main window's log.
        /// </summary>
        public void AppendLogError(MTError error)
        {
            lstLog.Items.Add(error);
            lstLog.ScrollIntoView(error);
        }

        /// <summary>
        /// Starts a real-time session for each device, checked against the given alarm rules (the
        /// saved rules when null), until the end time if one is set.
        /// </summary>
        public void ProcessRealTimeDevices(IEnumerable<Device> devices, IEnumerable<AlarmRule> rules, DateTime endTime)
        {
            foreach (Device device in devices)
                RealtimeAlarming.StartSession(device, rules, endTime);
        }

        /// <summary>
        /// Shows a met alarm rule and records the user's acknowledgement in the audit trail.
        /// </summary>
        private void ShowAlarm(AlarmLogDialogEntry entry)
        {
            var window = new AlarmAcknowledgementWindow { Owner = this };
            var viewModel = new AlarmAcknowledgementVM(new ViewService(window)) { Action = entry.AlarmRule.Name };
            window.DataContext = viewModel;
            window.alarm.DataContext = entry;
            if (window.ShowDialog() == true)
                Secure.WriteToAuditTrail(string.Format("{0}: {1}", viewModel.Action, viewModel.Comments));
        }

        private void AlarmLog_Click(object sender, RoutedEventArgs e)
        {
            if (_alarmLogWindow == null)
                _alarmLogWindow = new RealtimeAlarmLogWindow { Owner = this };
            _alarmLogWindow.Show();
            _alarmLogWindow.Activate();
        }

        private void Workflows_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new WorkflowManagementDialog { Owner = this };
            dialog.DataContext = new WorkflowManagementVM(new ViewService(dialog));
            dialog.ShowDialog();
        }
    }
}
