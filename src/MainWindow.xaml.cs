/*
 * The program's main window. Once it has loaded, it builds two explorer trees, and the folder
 * selected in either tree decides whether a dataset grid or a report list fills the area below
 * them; the context menu, double click and drag and drop then act on that folder and its selected
 * items. Reports open as document windows in the dock site, and the Report menu's handlers work on
 * the one in front through ActiveReport. Real-time sessions started here feed usage statistics
 * and, once they leave the session list, have their datasets imported into the database. The
 * static members reach the window through _current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ActiproSoftware.Windows.Controls.Docking;
using System.Windows.Controls;
using LORRIRIA.Alarming;
using LORRIRIA.Cloud;
using LORRIRIA.Controls;
using LORRIRIA.DirectoryClasses;
using LORRIRIA.Device_Properties_UI;
using LORRIRIA.PreferenceUI;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Realtime;
using LORRIRIA.Reports;
using LORRIRIA.Security;
using LORRIRIA.UsageStatistics;
using LORRIRIA.Workflows.UI;
using LORRIRIA.Workflows.VMs;
using VelleNix;

namespace LORRIRIA
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Set in the constructor; WriteStatus and OpenReports read it, and do nothing or return an
        /// empty sequence while it is null.
        /// </summary>
        private static MainWindow _current;

        /// <summary>
        /// Created on the first request for the alarm log and reused for later requests.
        /// </summary>
        private RealtimeAlarmLogWindow _alarmLogWindow;

        public MainWindow()
        {
            InitializeComponent();
            // Set right after InitializeComponent, so status messages written from the rest of the
            // start-up find this window.
            _current = this;
            Title = PrivateLabel.PrivateLabel.LabelingInformation.SoftwareTitle;
            // The alarm dialog is queued onto this window's dispatcher, so it opens on the UI
            // thread whichever thread raises the event. BeginInvoke returns at once, so the code
            // that raises the event does not wait for the user.
            RealtimeAlarming.PopupRequested += (sender, entry) => Dispatcher.BeginInvoke(new Action(() => ShowAlarm(entry)));
            // Cloud downloads only where the label has a cloud service that allows them.
            if (!PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.CanDownloadData)
                cloudDownloadMenu.Visibility = Visibility.Collapsed;
            // Passwords and the inactivity lock only with security on.
            if (Secure.IsEnabled)
                LockWhenInactive();
            else
                changePasswordMenu.Visibility = Visibility.Collapsed;
            // The trees are built on Loaded. ShowExplorer catches its own errors, so a failure
            // there shows in the status line and does not stop the window from opening.
            Loaded += (sender, e) => ShowExplorer();
            // Removals from this collection are handled as ended sessions, whose datasets
            // Sessions_CollectionChanged imports.
            RealtimeAlarming.Sessions.CollectionChanged += Sessions_CollectionChanged;
        }

        /// <summary>
        /// Shows the dataset and report folder trees on the left, and the selected folder's
        /// datasets or reports below them.
        /// </summary>
        private void ShowExplorer()
        {
            try
            {
                // Row 0 holds the dataset tree, row 1 the report tree, and row 2 the dataset grid
                // that ShowFolderItems adds. If the report roots fail, the dataset tree that was
                // already added stays.
                AddTree(ExplorerTrees.DatasetRoots(), 0);
                AddTree(ExplorerTrees.ReportRoots(), 1);
            }
            catch (Exception ex)
            {
                WriteStatus(ex.GetInnerMessage());
            }
        }

        private void AddTree(List<DirectoryViewModel> roots, int row)
        {
            TreeView tree = ExplorerTrees.CreateTreeView(roots);
            // Every selection change in either tree replaces what is shown, so both trees share
            // one item area below them.
            tree.SelectedItemChanged += (sender, e) => ShowFolderItems(e.NewValue);
            Grid.SetRow(tree, row);
            explorer.Children.Add(tree);
        }

        /// <summary>
        /// The folder last selected in either tree. The selection, double-click and drop handlers
        /// read it to know which folder the items belong to.
        /// </summary>
        private object _shownFolder;

        /// <summary>
        /// Non-null only while a dataset folder is shown; whether it is set decides if the grid or
        /// the folderItems list is the live item view.
        /// </summary>
        private DatasetGrid _datasetGrid;

        /// <summary>
        /// A dataset folder's datasets are shown in a dataset grid, made anew for each folder so
        /// that it takes the saved column layout; the reports in the list below the trees.
        /// </summary>
        private void ShowFolderItems(object folder)
        {
            _shownFolder = folder;
            // The old grid is removed before a new one is made, so row 2 holds at most one grid.
            if (_datasetGrid != null)
                explorer.Children.Remove(_datasetGrid);
            // Any other folder type, including the null of a cleared selection, leaves no grid.
            _datasetGrid = folder is DSDirectoryViewModel ? new DatasetGrid() : null;
            if (_datasetGrid != null)
            {
                _datasetGrid.grid.ItemsSource = ((DSDirectoryViewModel)folder).Datasets;
                _datasetGrid.grid.SelectionChanged += FolderItems_SelectionChanged;
                _datasetGrid.grid.MouseDoubleClick += FolderItems_MouseDoubleClick;
                Grid.SetRow(_datasetGrid, 2);
                explorer.Children.Add(_datasetGrid);
            }
            // The list is visible exactly when there is no grid.
            folderItems.Visibility = _datasetGrid == null ? Visibility.Visible : Visibility.Collapsed;
            folderItems.DisplayMemberPath = "Title";
            // Report folders and report collections fill the list. Anything else, a dataset folder
            // included, sets the source to null, so a hidden list keeps no stale reports.
            folderItems.ItemsSource = folder is RPTDirectoryViewModel ? (System.Collections.IEnumerable)((RPTDirectoryViewModel)folder).Reports
                : folder is ReportCollectionViewModel ? ((ReportCollectionViewModel)folder).Reports : null;
        }

        /// <summary>
        /// The selected datasets of the dataset grid, or the selected reports of the list.
        /// </summary>
        private System.Collections.IList SelectedFolderItems
        {
            // Follows the same grid-or-list choice as ShowFolderItems, so callers always read the
            // selection of the visible view.
            get { return _datasetGrid != null ? _datasetGrid.grid.SelectedItems : folderItems.SelectedItems; }
        }

        private void FolderItems_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A new collection replaces the folder's selection on each change. OfType drops
            // selected objects of other types.
            if (_shownFolder is DSDirectoryViewModel)
                ((DSDirectoryViewModel)_shownFolder).SelectedSets = new System.Collections.ObjectModel.ObservableCollection<DatasetPreviewViewModel>(SelectedFolderItems.OfType<DatasetPreviewViewModel>());
            else if (_shownFolder is RPTDirectoryViewModel)
                ((RPTDirectoryViewModel)_shownFolder).SelectedSets = new System.Collections.ObjectModel.ObservableCollection<IReportPreview>(SelectedFolderItems.OfType<IReportPreview>());
        }

        private void FolderItems_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var datasets = _shownFolder as DSDirectoryViewModel;
            // Commands run with a null parameter and only when CanExecute allows them.
            if (datasets != null && datasets.OpenDatasetsCommand != null && datasets.OpenDatasetsCommand.Command.CanExecute(null))
                datasets.OpenDatasetsCommand.Command.Execute(null);
            var folder = _shownFolder as RPTDirectoryViewModel;
            if (folder != null && folder.OpenReportsCommand != null && folder.OpenReportsCommand.Command.CanExecute(null))
                folder.OpenReportsCommand.Command.Execute(null);
            // This is checked apart from the folder type. A report file preview selected in the
            // list opens even when _shownFolder is a report collection, which has no open command
            // here.
            if (folderItems.SelectedItem is ReportFilePreviewViewModel)
                CheckDisplayReport(((ReportFilePreviewViewModel)folderItems.SelectedItem).GetReport());
        }

        /// <summary>
        /// A folder's menu on a folder, the commands on the selected items on the item list.
        /// </summary>
        private void Explorer_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            var source = e.OriginalSource as FrameworkElement;
            // The element under the mouse decides. A tree node whose data context is a folder gets
            // that folder's own menu.
            var folder = source == null ? null : source.DataContext as DirectoryViewModel;
            IEnumerable<CommandViewModel> commands = null;
            // Order of precedence: a folder under the mouse, then a database report selected in
            // the list, then a dataset selected in the grid. Any other selection gets no menu.
            if (folder != null)
                commands = folder.MenuItems;
            else if (folderItems.SelectedItem is ReportDBPreviewViewModel)
                commands = ((ReportDBPreviewViewModel)folderItems.SelectedItem).CommandsVM.CommandList;
            else if (_datasetGrid != null && _datasetGrid.grid.SelectedItem is DatasetPreviewViewModel)
                commands = ((DatasetPreviewViewModel)_datasetGrid.grid.SelectedItem).CommandsVM.CommandList;
            if (commands == null)
            {
                // Marking the event handled when there are no commands keeps an empty or stale
                // menu from opening.
                e.Handled = true;
                return;
            }
            var menu = ((FrameworkElement)sender).ContextMenu;
            // The sender's single menu is rebuilt on every opening, so no items from an earlier
            // target remain.
            menu.Items.Clear();
            // A null entry in the command list becomes a separator. Each command's children become
            // a submenu one level deep.
            foreach (CommandViewModel command in commands)
                menu.Items.Add(command == null ? (object)new Separator() : new MenuItem { Header = command.Name, Command = command.Command, CommandParameter = command.Parameter,
                    ItemsSource = command.ChildCommands.Select(child => new MenuItem { Header = child.Name, Command = child.Command, CommandParameter = child.Parameter }).ToList() });
        }

        /// <summary>
        /// Drags the selected items, or the folder under the mouse, to another folder.
        /// </summary>
        private void Explorer_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (e.LeftButton != System.Windows.Input.MouseButtonState.Pressed)
                return;
            var source = e.OriginalSource as FrameworkElement;
            // Scroll bars and elements without data are skipped, so dragging a scroll bar does not
            // start a drag.
            if (source == null || source is System.Windows.Controls.Primitives.ScrollBar || source.DataContext == null)
                return;
            // A folder under the mouse takes precedence over the item selection. Items travel as
            // an object[] keyed by that type, which Explorer_Drop reads back. DoDragDrop returns
            // only when the drag has ended.
            if (source.DataContext is DirectoryViewModel)
                DragDrop.DoDragDrop(source, new DataObject(typeof(DirectoryViewModel), source.DataContext), DragDropEffects.Move);
            else if (SelectedFolderItems.Count > 0)
                DragDrop.DoDragDrop(source, new DataObject(typeof(object[]), SelectedFolderItems.Cast<object>().ToArray()), DragDropEffects.Move);
        }

        private void Explorer_Drop(object sender, DragEventArgs e)
        {
            var source = e.OriginalSource as FrameworkElement;
            var target = source == null ? null : source.DataContext as DirectoryViewModel;
            // Only a drop on an element whose data context is a folder does anything.
            if (target == null)
                return;
            // Files and folders dropped on a dataset folder are read in as datasets.
            var paths = e.Data.GetData(DataFormats.FileDrop) as string[];
            // Dropped paths are split into existing files and existing directories, and paths that
            // are neither are left out. The dataset folder's ID is the destination, and the log
            // list's items are handed to the import.
            if (paths != null && target is DSDirectoryViewModel)
                MTDB.ImportDatasetFiles(new ExplorerDragImportEventArgs(paths.Where(System.IO.File.Exists), paths.Where(System.IO.Directory.Exists), ((DSDirectoryViewModel)target).Directory.DirectoryID), lstLog.Items);
            var folder = e.Data.GetData(typeof(DirectoryViewModel)) as DirectoryViewModel;
            // A dragged folder is copied only when the target accepts it.
            if (folder != null && target.CanCopyHere(folder))
                target.CopyFolderHere(folder);
            // Items move under the same rule as the move and delete commands.
            var items = e.Data.GetData(typeof(object[])) as object[];
            // A single dataset among the items makes the whole drop need the dataset permission;
            // otherwise the report permission is needed. For example, one report and one dataset
            // need MoveDeleteDatasets. An expired trial blocks every item move.
            UserPermissions permission = items != null && items.OfType<DatasetPreviewViewModel>().Any() ? UserPermissions.MoveDeleteDatasets : UserPermissions.MoveDeleteReports;
            if (items != null && !Secure.IsTrialExpired && Secure.CurrentUserHasPermission(permission))
                target.CopyObjectsHere(items);
        }

        /// <summary>
        /// Shows a message in the main window's status line, from any thread.
        /// </summary>
        public static void WriteStatus(string status)
        {
            // The field is copied into a local, so the null check and the queued update use the
            // same window. BeginInvoke then runs the update on that window's UI thread and returns
            // at once.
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
                // A snapshot list is returned, so closing windows while walking it does not
                // disturb the enumeration. Document windows whose data context is not an MTReport
                // are left out.
                return window == null ? new MTReport[0] : window.dockSite.DocumentWindows.Select(w => w.DataContext).OfType<MTReport>().ToList();
            }
        }

        /// <summary>
        /// Shows a report in its own document window, or brings its window forward when it is open.
        /// </summary>
        public void CheckDisplayReport(MTReport report)
        {
            // Windows are matched by reference to the report object, so a report that is already
            // shown is only brought forward and not opened twice.
            DocumentWindow window = dockSite.DocumentWindows.FirstOrDefault(w => w.DataContext == report);
            if (window == null)
            {
                // The report's View is the content when it has one; otherwise the report object
                // itself is the content.
                window = new DocumentWindow { Title = report.Title, DataContext = report, Content = report.View ?? report };
                dockSite.DocumentWindows.Add(window);
            }
            // Setting Content puts this window in front, and ActiveReport reads it from there.
            dockSite.Content = window;
        }

        /// <summary>
        /// Adds an error to the main window's log.
        /// </summary>
        public void AppendLogError(MTError error)
        {
            lstLog.Items.Add(error);
            // Scrolls to the new entry, so the latest error is in view.
            lstLog.ScrollIntoView(error);
        }

        /// <summary>
        /// Starts a real-time session for each device, checked against the given alarm rules (the
        /// saved rules when null), until the end time if one is set.
        /// </summary>
        public void ProcessRealTimeDevices(IEnumerable<Device> devices, IEnumerable<AlarmRule> rules, DateTime endTime)
        {
            // Devices start one at a time. An exception from StartSession leaves the devices after
            // it unstarted.
            foreach (Device device in devices)
            {
                Dataset dataset = RealtimeAlarming.StartSession(device, rules, endTime).Dataset;
                // Each handler captures its own device and dataset. FirstIndex and Count select
                // only the readings added in that batch: FirstIndex 100 with Count 10 passes
                // readings 100 to 109.
                dataset.DataPointsAdded += (sender, e) =>
                    StatisticsManager.UsageStats.AppendRealTimeReadingStatistics(device, dataset.Readings.Skip(e.FirstIndex).Take(e.Count).ToList());
            }
        }

        /// <summary>
        /// Shows a met alarm rule and records the user's acknowledgement in the audit trail.
        /// </summary>
        private void ShowAlarm(AlarmLogDialogEntry entry)
        {
            // Owned by this window. ShowDialog blocks until the user closes the dialog.
            var window = new AlarmAcknowledgementWindow { Owner = this };
            // Action starts as the rule's name and can be edited in the dialog. Only a true result
            // writes "Action: Comments" to the audit trail, for example "High temperature: checked
            // sensor".
            var viewModel = new AlarmAcknowledgementVM(new ViewService(window)) { Action = entry.AlarmRule.Name };
            window.DataContext = viewModel;
            // Only the alarm part shows the entry; the rest of the window binds to the view model.
            window.alarm.DataContext = entry;
            if (window.ShowDialog() == true)
                Secure.WriteToAuditTrail(string.Format("{0}: {1}", viewModel.Action, viewModel.Comments));
        }

        private void AlarmCommentTemplates_Click(object sender, RoutedEventArgs e)
        {
            var templates = new AlarmAcknowledgementCommentTemplateVM();
            new ItemManagementDialog { Owner = this, DataContext = templates }.ShowDialog();
            // The result of ShowDialog is not checked, so the list is stored however the dialog
            // closes.
            Preferences.AlarmCommentTemplates = templates.Items;
        }

        /// <summary>
        /// The rules and contacts are edited on a copy of their lists, stored when the dialog closes.
        /// </summary>
        private void AlarmRules_Click(object sender, RoutedEventArgs e)
        {
            var rules = new AlarmRulesVM();
            new ItemManagementDialog { Owner = this, DataContext = rules }.ShowDialog();
            Preferences.AlarmRules = rules.Items;
        }

        private void Contacts_Click(object sender, RoutedEventArgs e)
        {
            // The list starts from the stored contacts. Each added contact starts with the name
            // "New contact", and the list is stored however the dialog closes.
            var contacts = new PreferenceListVM<Email.Contact>("Contacts", Preferences.Contacts, () => new Email.Contact { Name = "New contact" });
            new ItemManagementDialog { Owner = this, DataContext = contacts }.ShowDialog();
            Preferences.Contacts = contacts.Items;
        }

        private void AlarmLog_Click(object sender, RoutedEventArgs e)
        {
            if (_alarmLogWindow == null)
                _alarmLogWindow = new RealtimeAlarmLogWindow { Owner = this };
            // Show followed by Activate also brings an already open log window to the front.
            _alarmLogWindow.Show();
            _alarmLogWindow.Activate();
        }

        private void CommunicationsPrefs_Click(object sender, RoutedEventArgs e)
        {
            // Each preference page opens modally in the shared preferences window with its own
            // view model.
            new PreferencesWindow(new CommunicationsPrefsVM()) { Owner = this }.ShowDialog();
        }

        private void InteropPrefs_Click(object sender, RoutedEventArgs e)
        {
            new PreferencesWindow(new InteropVM()) { Owner = this }.ShowDialog();
        }

        private void EmailTestPrefs_Click(object sender, RoutedEventArgs e)
        {
            new EmailTestSettingsWindow { Owner = this }.ShowDialog();
        }

        private void CloudDownload_Click(object sender, RoutedEventArgs e)
        {
            new CloudDownloadDialog { Owner = this }.ShowDialog();
        }

        /// <summary>
        /// The current user's new password replaces the old once the old one is given.
        /// </summary>
        private void ChangePassword_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new UserPasswordDialog { Owner = this };
            // Only a confirmed dialog changes the password; a cancelled one leaves it as it was.
            if (dialog.ShowDialog() == true)
                Secure.UpdateCurrentUserPassword(dialog.Password);
        }

        /// <summary>
        /// With the policy's inactivity lock on, the current user's password is asked for after
        /// its time without input; the program stays locked until it is given.
        /// </summary>
        private void LockWhenInactive()
        {
            // With the lockout off, neither the timer nor the input hook is created.
            if (!Secure.Settings.IsInactivityLockoutEnabled)
                return;
            // One timer ticks after the policy's inactivity time has passed without input.
            var idle = new System.Windows.Threading.DispatcherTimer { Interval = Secure.Settings.InactivityDuration };
            idle.Tick += (sender, e) =>
            {
                // Stopping the timer first keeps it from ticking again while the lock is shown.
                // The input hook restarts only a running timer, so input inside the lock dialog
                // does not start it.
                idle.Stop();
                bool unlocked = false;
                // A new check dialog appears after every close that did not report success, so
                // closing it only brings it back.
                while (!unlocked)
                {
                    var check = new LoginWindow { IsPasswordCheck = true, Owner = this };
                    check.LoginSuccessful += (s, args) => unlocked = true;
                    check.ShowDialog();
                }
                // Restarted only after a successful check, to time the next idle period.
                idle.Start();
            };
            // Any input, in any of the program's windows, starts the time again.
            System.Windows.Input.InputManager.Current.PreProcessInput += (sender, e) => { if (idle.IsEnabled) { idle.Stop(); idle.Start(); } };
            idle.Start();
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
            // The serial number and ID are set only when their options are chosen; otherwise the
            // virtual device keeps the values CreateVirtualDevice gave it.
            if (dialog.UseSerial)
                device.SerialNumber = dialog.Serial;
            if (dialog.UseID)
                device.ID = dialog.ID;
            // Once registered, the device is listed the next time the Devices menu opens.
            DeviceRegistry.Devices.Add(device);
        }

        /// <summary>
        /// Lists the registered devices, each with its pages and templates.
        /// </summary>
        private void Devices_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            // SubmenuOpened bubbles up from nested submenus, so only the Devices menu's own
            // opening rebuilds the list.
            if (e.OriginalSource != devicesMenu)
                return;
            // Everything after the first item is removed before refilling, so the first item stays
            // and no device is listed twice.
            while (devicesMenu.Items.Count > 1)
                devicesMenu.Items.RemoveAt(1);
            foreach (Device device in DeviceRegistry.Devices)
            {
                var item = new MenuItem { Header = device.ToDisplayString() };
                // Each lambda captures the device of its own loop pass, so the items act on their
                // own device.
                item.Items.Add(NewMenuItem("Properties", () => ShowDeviceProperties(device)));
                // Templates are named by the local time to the second, in year-month-day
                // hour-minute-second form, so two saves within the same second get the same name.
                item.Items.Add(NewMenuItem("Save as template", () => DeviceTemplate.SaveTemplate(device, DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss"))));
                item.Items.Add(NewMenuItem("Templates", () =>
                {
                    // A cancelled choice, or a chosen item that is not a DevTemplate, gives null
                    // and opens nothing.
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
            // The window is not modal, so each call opens another one. The tab pages inherit the
            // device as their data context from the window.
            new Window { Owner = this, Title = device.ToDisplayString(), Width = 480, Height = 360, DataContext = device, Content = tabs }.Show();
        }

        /// <summary>
        /// The report of the document window in front, or null.
        /// </summary>
        private MTReport ActiveReport
        {
            // Null when no document window is in front or its data context is not a report. While
            // it is null, Report_SubmenuOpened disables the Report menu's items except opening a
            // file and default statistics.
            get { return dockSite.Content is DocumentWindow ? ((DocumentWindow)dockSite.Content).DataContext as MTReport : null; }
        }

        /// <summary>
        /// A real-time session that ended leaves its readings in the database folder set for its
        /// device, or in the datasets' top folder.
        /// </summary>
        private void Sessions_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Only removed sessions count as ended. OldItems is null for additions, so an empty
            // array is looped over instead.
            foreach (RealtimeDataset session in e.OldItems ?? new RealtimeDataset[0])
            {
                Dataset dataset = session.Dataset;
                // Stop statistics are appended at once, while the import is queued through the
                // dispatcher onto the UI thread.
                StatisticsManager.UsageStats.AppendStopStatistics(dataset.Device);
                Dispatcher.BeginInvoke(new Action(() =>
                    MTDB.ImportDataset(dataset, MTDB.FindDSFolder(RealtimeAlarming.SaveFolderOf(dataset.Device)) ?? MTDB.DSRoot)));
            }
        }

        private void Report_SubmenuOpened(object sender, RoutedEventArgs e)
        {
            MTReport report = ActiveReport;
            // Every item needs a report in front, except opening a report file and default
            // statistics.
            foreach (MenuItem item in ((MenuItem)sender).Items.OfType<MenuItem>())
                item.IsEnabled = report != null || item == openReportFileMenu || item == defaultStatisticsMenu;
            // These three are set after the loop so that they override it. Value lines and graph
            // scale need a graph in front, and statistics needs a statistics view.
            valueLinesMenu.IsEnabled = report is Reports.Graph.MTGraph;
            graphScaleMenu.IsEnabled = report is Reports.Graph.MTGraph;
            statisticsMenu.IsEnabled = report is Reports.Statistics.MTStatisticsView;
        }

        /// <summary>
        /// A report file opens in its own window, a collection file under the explorer's file
        /// collections.
        /// </summary>
        private void OpenReportFile_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new Microsoft.Win32.OpenFileDialog { Filter = FileFormat.VelleNixFileFormat.Filter };
            if (dialog.ShowDialog(this) != true)
                return;
            FileFormat.VelleNixFileFormat file = FileFormat.VelleNixFileFormat.Load(dialog.FileName);
            // The loaded file's type decides: a report opens in a document window, and any other
            // file is treated as a collection report and added to the open collections.
            if (file is FileFormat.MTFFReport)
                CheckDisplayReport(((FileFormat.MTFFReport)file).Report);
            else
                global::MTReports.OpenCollections.Add(((FileFormat.MTFFCollectionReport)file).Collection);
        }

        /// <summary>
        /// Closes the report in front once the user has had the chance to save its changes.
        /// </summary>
        private void CloseReport_Click(object sender, RoutedEventArgs e)
        {
            var window = (DocumentWindow)dockSite.Content;
            // When PromptSaveReport returns false, the window stays open.
            if (!UIResponseHelpers.PromptSaveReport((MTReport)window.DataContext))
                return;
            dockSite.DocumentWindows.Remove(window);
            // The last remaining document window comes to the front. When none remain, Content
            // becomes null, which ActiveReport reads as no report.
            dockSite.Content = dockSite.DocumentWindows.LastOrDefault();
        }

        /// <summary>
        /// The program closes only when every open report may close.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // All stops at the first report that refuses, so later reports are not asked; any
            // refusal cancels closing.
            e.Cancel = !OpenReports.All(UIResponseHelpers.PromptSaveReport);
        }

        private void SaveReport_Click(object sender, RoutedEventArgs e)
        {
            UIResponseHelpers.UISaveToDatabase(ActiveReport, this);
        }

        private void SaveReportToFile_Click(object sender, RoutedEventArgs e)
        {
            UIResponseHelpers.UISave(ActiveReport);
        }

        /// <summary>
        /// Previews the report in front as its kind prints, within the margins the user confirms:
        /// statistics and grid reports page by page, other reports on one page of the graph template.
        /// </summary>
        private void PrintReport_Click(object sender, RoutedEventArgs e)
        {
            MTReport report = ActiveReport;
            // Options are kept per report type. The margin confirmed below is stored back before
            // printing, so the next print of that type starts from it.
            Reports.PrintOptions options = _printOptions.GetSettings(report.Type);
            var margins = new Printing.PrintMarginInputDialog(options.Margin) { Owner = this };
            if (margins.ShowDialog() != true)
                return;
            options.Margin = margins.MarginResult;
            _printOptions.UpdateSettings(report.Type, options);
            // The page size comes from the stored print ticket.
            Size size = Printing.PrintHelper.GetPrintSize(options.PrintTicket);
            System.Windows.Documents.DocumentPaginator paginator;
            // Statistics views and grids paginate across pages; any other report is laid out on a
            // single fixed page.
            if (report is Reports.Statistics.MTStatisticsView)
                paginator = new Printing.MTStatisticsPaginator((Reports.Statistics.MTStatisticsView)report, size, options.Margin);
            else if (report is Reports.Grid.MTGrid)
                paginator = new Printing.GridPaginator<Reports.Grid.MelbeMexGridRow>(GridPrintSource((Reports.Grid.MTGrid)report), size, options.Margin);
            else
                paginator = OnePage(new Reports.PrintTemplates.GraphPrintTemplate { DataContext = report, Margin = options.Margin }, size);
            Printing.PrintHelper.PrintPreview(this, paginator);
        }

        /// <summary>
        /// Created once per window, so print settings last for the window's lifetime.
        /// </summary>
        private readonly Printing.ReportPrintOptions _printOptions = new Printing.ReportPrintOptions();

        private static Printing.IGridPrintSource<Reports.Grid.MelbeMexGridRow> GridPrintSource(Reports.Grid.MTGrid grid)
        {
            // One column per child series, keyed "_0_", "_1_" and so on and headed by the channel
            // header text. A cell reads that index of the row's Values, and a missing value gives
            // null through the null-conditional.
            var columns = grid.Children.Select((view, i) => new Printing.PropertyDescription("_" + i + "_", view.ChannelHeaderText,
                row => ((Reports.Grid.MelbeMexGridRow)row).Values[i]?.Value)).ToList();
            // The date-and-time column is passed apart from the series columns, as the only
            // reoccurring property.
            var time = new Printing.PropertyDescription("_time_", Properties.Resources.DateAndTime, row => ((Reports.Grid.MelbeMexGridRow)row).Time);
            return new Printing.GridDataSource<Reports.Grid.MelbeMexGridRow>
            {
                Properties = columns.AsReadOnly(),
                ReoccurringProperties = new[] { time }.ToList().AsReadOnly(),
                DataObject = grid.Rows
            };
        }

        private static System.Windows.Documents.DocumentPaginator OnePage(FrameworkElement content, Size size)
        {
            var page = new System.Windows.Documents.FixedPage { Width = size.Width, Height = size.Height };
            // The content fills the page minus its own margins. For example, an 816 by 1056 page
            // with margins of 48 on every side gives 720 by 960.
            content.Width = size.Width - content.Margin.Left - content.Margin.Right;
            content.Height = size.Height - content.Margin.Top - content.Margin.Bottom;
            page.Children.Add(content);
            var pageContent = new System.Windows.Documents.PageContent();
            ((System.Windows.Markup.IAddChild)pageContent).AddChild(page);
            var document = new System.Windows.Documents.FixedDocument();
            document.Pages.Add(pageContent);
            return document.DocumentPaginator;
        }

        /// <summary>
        /// The series of the report in front, shown again as a new grid or statistics report.
        /// </summary>
        private void GridView_Click(object sender, RoutedEventArgs e)
        {
            // The new report takes the front report's title and its current series list. It opens
            // in its own document window, and the source report stays open.
            var grid = new Reports.Grid.MTGrid { Title = ActiveReport.Title };
            grid.Children.AddMany(ActiveReport.Children.ToList());
            CheckDisplayReport(grid);
        }

        private void StatisticsView_Click(object sender, RoutedEventArgs e)
        {
            var statistics = new Reports.Statistics.MTStatisticsView { Title = ActiveReport.Title };
            statistics.Children.AddMany(ActiveReport.Children.ToList());
            CheckDisplayReport(statistics);
        }

        private void AddCsvSeries_Click(object sender, RoutedEventArgs e)
        {
            var series = new CsvViewState();
            // A series whose Time list is empty is discarded.
            if (series.Time.Count > 0)
                ActiveReport.Children.Add(series);
        }

        private void MathChannels_Click(object sender, RoutedEventArgs e)
        {
            new Reports.DSViewStates.MathChannelProperties { Owner = this, DataContext = new Reports.DSViewStates.MathChannelPropertiesVM(ActiveReport) }.ShowDialog();
        }

        /// <summary>
        /// The markers of the report's first marker collection, made when it has none.
        /// </summary>
        private void TimeMarkers_Click(object sender, RoutedEventArgs e)
        {
            MTReport report = ActiveReport;
            // A report without marker collections first gets an empty one, so index 0 exists; only
            // the first collection is edited.
            if (report.TimeMarkers.Count == 0)
                report.TimeMarkers.Add(new TimeMarkerCollection());
            new TimeMarkerDialog { Owner = this, DataContext = new TimeMarkerCollectionVM(report.TimeMarkers[0], report) }.ShowDialog();
        }

        private void ValueLines_Click(object sender, RoutedEventArgs e)
        {
            // valueLinesMenu is enabled only while a graph is in front, which is the cast this
            // line relies on.
            new ItemManagementDialog { Owner = this, DataContext = new Reports.Graph.ValueLinePropertiesVM((Reports.Graph.MTGraph)ActiveReport) }.ShowDialog();
        }

        private void GraphScale_Click(object sender, RoutedEventArgs e)
        {
            // graphScaleMenu is enabled under the same graph-only rule.
            new Reports.Graph.GraphScaleDialog((Reports.Graph.MTGraph)ActiveReport) { Owner = this }.ShowDialog();
        }

        private void Statistics_Click(object sender, RoutedEventArgs e)
        {
            // statisticsMenu is enabled only while a statistics view is in front.
            new ItemManagementDialog { Owner = this, DataContext = new Reports.Statistics.StatisticsManagementVM((Reports.Statistics.MTStatisticsView)ActiveReport) }.ShowDialog();
        }

        private void DefaultStatistics_Click(object sender, RoutedEventArgs e)
        {
            var defaults = new Reports.Statistics.DefaultStatisticsManagementVM();
            new ItemManagementDialog { Owner = this, DataContext = defaults }.ShowDialog();
            // Each managed entry's Item goes into a new collection, which is stored however the
            // dialog closes.
            Preferences.DefaultStatistics = new Reports.Statistics.StatTypes.StatisticCollection(defaults.Items.Select(a => a.Item));
        }

        private void Workflows_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new WorkflowManagementDialog { Owner = this };
            // The view service wraps the dialog, so the dialog is created before its view model.
            dialog.DataContext = new WorkflowManagementVM(new ViewService(dialog));
            dialog.ShowDialog();
        }
    }
}
