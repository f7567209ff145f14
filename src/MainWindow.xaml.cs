using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ActiproSoftware.Windows.Controls.Docking;
using System.Windows.Controls;
using LORRIRIA.Alarming;
using LORRIRIA.Cloud;
using LORRIRIA.Controls;
using LORRIRIA.Device_Properties_UI;
using LORRIRIA.PreferenceUI;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Realtime;
using LORRIRIA.Reports;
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
            // Cloud downloads only where the label has a cloud service that allows them.
            if (!PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.CanDownloadData)
                cloudDownloadMenu.Visibility = Visibility.Collapsed;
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
        /// The reports open in the main window.
        /// </summary>
        public static IEnumerable<MTReport> OpenReports
        {
            get
            {
                var window = _current;
                return window == null ? new MTReport[0] : window.dockSite.DocumentWindows.Select(w => w.DataContext).OfType<MTReport>().ToList();
            }
        }

        /// <summary>
        /// Shows a report in its own document window, or brings its window forward when it is open.
        /// </summary>
        public void CheckDisplayReport(MTReport report)
        {
            DocumentWindow window = dockSite.DocumentWindows.FirstOrDefault(w => w.DataContext == report);
            if (window == null)
            {
                window = new DocumentWindow { Title = report.Title, DataContext = report, Content = report.View ?? report };
                dockSite.DocumentWindows.Add(window);
            }
            dockSite.Content = window;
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

        private void AlarmCommentTemplates_Click(object sender, RoutedEventArgs e)
        {
            new ItemManagementDialog { Owner = this, DataContext = new AlarmAcknowledgementCommentTemplateVM() }.ShowDialog();
        }

        private void AlarmLog_Click(object sender, RoutedEventArgs e)
        {
            if (_alarmLogWindow == null)
                _alarmLogWindow = new RealtimeAlarmLogWindow { Owner = this };
            _alarmLogWindow.Show();
            _alarmLogWindow.Activate();
        }

        private void CommunicationsPrefs_Click(object sender, RoutedEventArgs e)
        {
            new PreferencesWindow(new CommunicationsPrefsVM()) { Owner = this }.ShowDialog();
        }

        private void InteropPrefs_Click(object sender, RoutedEventArgs e)
        {
            new PreferencesWindow(new InteropVM()) { Owner = this }.ShowDialog();
        }

        private void CloudDownload_Click(object sender, RoutedEventArgs e)
        {
            new CloudDownloadDialog { Owner = this }.ShowDialog();
        }

        /// <summary>
        /// Adds a device of the chosen model and serial number without hardware.
        /// </summary>
        private void AddDevice_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new DeviceSelectionDialog { Owner = this };
            if (dialog.ShowDialog() != true)
                return;
            Device device = Device.CreateVirtualDevice(dialog.Model);
            if (dialog.UseSerial)
                device.SerialNumber = dialog.Serial;
            if (dialog.UseID)
                device.ID = dialog.ID;
            DeviceRegistry.Devices.Add(device);
        }

        /// <summary>
        /// Lists the registered devices, each with its pages and templates.
        /// </summary>
        private void Devices_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource != devicesMenu)
                return;
            while (devicesMenu.Items.Count > 1)
                devicesMenu.Items.RemoveAt(1);
            foreach (Device device in DeviceRegistry.Devices)
            {
                var item = new MenuItem { Header = device.ToDisplayString() };
                item.Items.Add(NewMenuItem("Properties", () => ShowDeviceProperties(device)));
                item.Items.Add(NewMenuItem("Save as template", () => DeviceTemplate.SaveTemplate(device, DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss"))));
                item.Items.Add(NewMenuItem("Templates", () =>
                {
                    var template = ComboBoxSelectionWindow.ShowDialog(DeviceTemplate.GetTemplates(device), "Templates", device.Name) as DevTemplate;
                    if (template != null)
                        ShowDeviceProperties(template.Device);
                }));
                devicesMenu.Items.Add(item);
            }
        }

        private static MenuItem NewMenuItem(string header, Action action)
        {
            var item = new MenuItem { Header = header };
            item.Click += (sender, e) => action();
            return item;
        }

        private void ShowDeviceProperties(Device device)
        {
            var tabs = new TabControl();
            tabs.Items.Add(new TabItem { Header = "Diagnostics", Content = new DevicePropertiesDiagnostics() });
            tabs.Items.Add(new TabItem { Header = "Display board", Content = new DevicePropertiesDisplayBoardW() });
            tabs.Items.Add(new TabItem { Header = "Engineering units", Content = new DevicePropertiesEngineeringUnitsStandard() });
            new Window { Owner = this, Title = device.ToDisplayString(), Width = 480, Height = 360, DataContext = device, Content = tabs }.Show();
        }

        private void Workflows_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new WorkflowManagementDialog { Owner = this };
            dialog.DataContext = new WorkflowManagementVM(new ViewService(dialog));
            dialog.ShowDialog();
        }
    }
}
