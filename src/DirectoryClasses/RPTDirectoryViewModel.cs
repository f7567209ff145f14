using VelleNix;
using LORRIRIA.Database;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Reports;
using LORRIRIA.Security;
using MTControls.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.Objects.DataClasses;
using System.Linq;
using System.Windows;
using LORRIRIA.Properties;
using Microsoft.Win32;

namespace LORRIRIA.DirectoryClasses
{
    /// <summary>
    /// Directory ViewModel for a <see cref="RPTDirectory"/>.
    /// </summary>
    public class RPTDirectoryViewModel : DBDirectoryViewModel
    {
        #region Fields

        /// <summary>
        /// Command that can delete all selected reports.
        /// </summary>
        private CommandViewModel _deleteReportsCommand;

        /// <summary>
        /// Command that contains all child commands to this View Model.
        /// </summary>
        protected CommandsViewModel _childCommands;

        /// <summary>
        /// Collection of reports that have been selected the treeview.
        /// </summary>
        private ObservableCollection<IReportPreview> _SelectedSets = new ObservableCollection<IReportPreview>();

        /// <summary>
        /// Collection of report from the database.
        /// </summary>
        protected ObservableCollection<ReportDBPreviewViewModel> _sets;

        #endregion

        #region Constructor(s)

        /// <summary>
        /// Creates a RPTDirectoryViewModel
        /// </summary>
        /// <param name="directory">The directory</param>
        /// <param name="parent">The parent directory</param>
        public RPTDirectoryViewModel(RPTDirectory directory, RPTDirectoryViewModel parent)
            : base(directory, parent)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes additional commands.
        /// </summary>
        protected override void InitializeCommandsInternal()
        {
            // The base menu items come first, so the separator and the Delete Folder entry added
            // below always end up at the bottom of the menu.
            base.InitializeCommandsInternal();

            // ReSharper disable ConvertToLambdaExpression
            ///////////////////////////////////////------Setup Context Menu-----//////////////////////////////
            _menuItems.Insert(1, new CommandViewModel(new RelayCommand(nullObj => { MTDB.CreateCollection(Directory, LORRIRIA.Properties.Resources.NewCollection); IsSelected = false; }, nullObj => CanAddFolder), LORRIRIA.Properties.Resources.NewCollection));
            _menuItems.Add(null);
            // Deleting a folder moves it to the recycle bin. The entry is enabled only when
            // CanDeleteFolder allows it, which adds the MoveDeleteReports permission to the base
            // rule.
            var deleteCmd = new CommandViewModel(new RelayCommand(nullObj => MTDB.MoveReportFolderToRecycleBin(Directory), nullObj => CanDeleteFolder), LORRIRIA.Properties.Resources.DeleteFolder);
            deleteCmd.BindLocalizedStringToObject(CommandTextKeys.WORD_DELETE_FOLDER, CommandTextKeys.RESOURCE_SET);
            _menuItems.Add(deleteCmd);
            /////////////////////////////////////////////////////////////------Setup Dataset Child Commands-----//////////////////////////////////////

            OpenReportsCommand = new CommandViewModel(new RelayCommand(val => OpenReports(SelectedSets.ToArray()), Open_CanExecute), LORRIRIA.Properties.Resources.OpenReport);
            // These commands, collected into _childCommands below, are handed to every preview
            // model when Reports is first built. They must exist before that getter runs, or the
            // previews get no commands.
            OpenReportsCommand.BindLocalizedStringToObject(CommandTextKeys.WORD_REPORT_OPEN, CommandTextKeys.RESOURCE_SET);

            // SelectedSets is copied to an array when the command runs, so later selection changes
            // do not alter the set being acted on.
            var moveCmd = new CommandViewModel(new RelayCommand(val => MoveReports(SelectedSets.ToArray()), Move_CanExecute), LORRIRIA.Properties.Resources.MoveToFolder);
            moveCmd.BindLocalizedStringToObject(CommandTextKeys.WORD_REPORT_MOVE, CommandTextKeys.RESOURCE_SET);

            // Indexing [0] relies on Rename_CanExecute allowing this command only when exactly one
            // report is selected.
            var renameCmd = new CommandViewModel(new RelayCommand(val => RenameReport(SelectedSets[0]), Rename_CanExecute), LORRIRIA.Properties.Resources.RenameReport);
            renameCmd.BindLocalizedStringToObject(CommandTextKeys.WORD_REPORT_RENAME, CommandTextKeys.RESOURCE_SET);

            var saveToFileCmd = new CommandViewModel(new RelayCommand(val => SaveReportsToFiles(SelectedSets.ToArray()), SaveToFile_CanExecute), LORRIRIA.Properties.Resources.SaveToFile);
            saveToFileCmd.BindLocalizedStringToObject(CommandTextKeys.WORD_REPORT_SAVE_TO_FILE, CommandTextKeys.RESOURCE_SET);

            // First() is reached only when exactly one report is selected, so it cannot run on an
            // empty selection.
            ReportPropertiesCommand = new CommandViewModel(new RelayCommand(val => ViewProperties(SelectedSets.First()), val => SelectedSets.Count == 1), LORRIRIA.Properties.Resources.ViewProperties);
            ReportPropertiesCommand.BindLocalizedStringToObject(CommandTextKeys.WORD_REPORT_VIEW_PROPERTIES, CommandTextKeys.RESOURCE_SET);

            // Setup all child commands
            _childCommands = new CommandsViewModel
            (
                OpenReportsCommand,
                moveCmd,
                renameCmd,
                null,
                saveToFileCmd,
                ReportPropertiesCommand,
                null,
                DeleteReportsCommand
            );

            // ReSharper restore ConvertToLambdaExpression
        }

        /// <summary>
        /// View the properties of the selected dataset
        /// </summary>
        private void ViewProperties(IReportPreview report)
        {
            ReportPropertiesWindow win = new ReportPropertiesWindow();
            win.DataContext = report;
            win.ShowDialog();
        }

        private void OpenReports(IEnumerable<IReportPreview> toOpen)
        {
            // Every report is opened while the loading screen is shown, one after another, in
            // selection order.
            Helpers.DisplayLoadingScreen(
                () =>
                {
                    foreach (IReportPreview r in toOpen)
                        MainWindowRef.CheckDisplayReport(r.GetReport());

                });
        }

        

        private void MoveReports(IEnumerable<IReportPreview> models)
        {
            TreeViewSelectWindow moveFolderSelect = new TreeViewSelectWindow(false, true);
            bool? result = moveFolderSelect.ShowDialog();
            // The move goes ahead only when the dialog returns true; false or null means it was
            // cancelled.
            if (result.HasValue && result.Value)
            {
                // The target folder performs the move, so its own CopyObjectsHere rules apply.
                moveFolderSelect.SelectedDirectory.CopyObjectsHere(models);
            }
        }

        private void RenameReport(IReportPreview model)
        {
            MTReport report = model.GetReport();
            InputDialog input = new InputDialog(Resources.EnterNewReportNameColon, Resources.EnterNewReportName, report.Title);
            if (input.ShowDialog().Value)
            {
                MTDB.ChangeReportTitle(report.DatabaseKey, input.Input);
                // The cached report is purged so that later GetReport calls do not return the old
                // title. The folder is then reloaded to show the new name.
                report.PurgeFromCache();
                ReloadReports();
            }
        }

        private void SaveReportsToFiles(IEnumerable<IReportPreview> models)
        {
            // Saving stops at the first report whose save fails or is cancelled, and the remaining
            // reports are not saved.
            foreach (IReportPreview model in models)
                if (!UIResponseHelpers.UISave(model.GetReport()))
                    return;
        }

        internal void ForceRefresh()
        {
            // This only tells bindings that Reports changed and reads nothing from the database.
            // ReloadReports is the one that refreshes.
            OnPropertyChanged("Reports");
        }

        /// <summary>
        /// Reloads the reports from the database.
        /// </summary>
        internal void ReloadReports()
        {
            // A view model with no directory, or no loaded reports collection, quietly does
            // nothing.
            if (Directory == null || Directory.Reports == null)
                return;
            MTDB.RefreshObjects(Directory.Reports);
            OnPropertyChanged("ReportCount");
            OnPropertyChanged("Reports");
        }

        /// <summary>
        /// Refreshes the listed entry of the given report from the database.
        /// </summary>
        /// <param name="report"></param>
        internal void RefreshReport(MTReport report)
        {
            // Reading Reports may build the list first. A report not listed in this folder is
            // ignored.
            ReportDBPreviewViewModel model = Reports.FirstOrDefault(a => a.DatabaseKey == report.DatabaseKey);
            if (model == null)
                return;
            MTDB.RefreshObjects(new IEntityWithKey[] { model.Report });
            OnPropertyChanged("Reports");
        }

        /// <summary>
        /// Creates a new <see cref="RPTDirectoryViewModel"/> from a given node.
        /// </summary>
        /// <param name="child">The node to make a VM from.</param>
        /// <returns>A new RPTDirectoryViewModel created from the node.</returns>
        protected override DBDirectoryViewModel CreateViewModelChild(Directory child)
        {
            // Recycle folders and collections get their own view model types. Any other child is
            // cast with "as", so a child that is not an RPTDirectory is passed on as null.
            if (child is RPTCollectionDirectory)
                return new RPTCollectionDirectoryViewModel((RPTCollectionDirectory)child, this);
            return child is RPTRecycleDirectory ? new RPTRecycleDirectoryViewModel((RPTRecycleDirectory)child, this) : new RPTDirectoryViewModel(child as RPTDirectory, this);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the collection of reports selected in the Data Tree.
        /// </summary>
        public ObservableCollection<IReportPreview> SelectedSets
        {
            get { return _SelectedSets; }
            set

            {
                // Assigning the same collection again raises no change notification.
                if (value == _SelectedSets)
                    return;
                _SelectedSets = value;
                OnPropertyChanged("SelectedSets");
            }
        }

        /// <summary>
        /// Gets the directory as a <see cref="RPTDirectory"/>.
        /// </summary>
        public RPTDirectory Directory { get { return _directory as RPTDirectory; } }

        /// <summary>
        /// Gets the reports of the directory.
        /// </summary>
        public virtual ReadOnlyObservableCollection<ReportDBPreviewViewModel> Reports
        {

            get
            {
                // The list is built once, on first read. After that it is kept current only
                // through AssociationChanged, which is subscribed exactly once because _sets is
                // never reset here.
                if (_sets == null)
                {
                    // The folder is populated from the database only when ReportLoadGate allows
                    // it. Otherwise the list holds whatever GetReportsFromDirectory returns.
                    if (ReportLoadGate.CanLoadReports(Directory))
                        MTDB.PopulateFolder(_directory);
                    _sets = new ObservableCollection<ReportDBPreviewViewModel>(
                            MTDB.GetReportsFromDirectory(Directory).Select(val => (new ReportDBPreviewViewModel(val, _childCommands))).ToList()
                    );
                    Directory.Reports.AssociationChanged += Reports_AssociationChanged;
                }
                // Each read returns a new read-only wrapper over the same list, so callers cannot
                // change _sets.
                return new ReadOnlyObservableCollection<ReportDBPreviewViewModel>(_sets);
            }
        }

        /// <summary>
        /// The preview model is created on the raising thread, but the bound list is changed
        /// through the dispatcher. Because BeginInvoke is asynchronous, Reports may lag briefly
        /// behind the database. Actions other than Add and Remove are ignored.
        /// </summary>
        private void Reports_AssociationChanged(object sender, System.ComponentModel.CollectionChangeEventArgs e)
        {
            switch (e.Action)
            {
                case System.ComponentModel.CollectionChangeAction.Add:
                    {
                        var newDS = new ReportDBPreviewViewModel(e.Element as Report, _childCommands);
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(
                            (System.Threading.ThreadStart)delegate
                            {
                                _sets.Add(newDS);
                                OnPropertyChanged("Reports");
                            });
                        // The folder expands so that a newly added report is visible.
                        IsExpanded = true;
                    } break;
                case System.ComponentModel.CollectionChangeAction.Remove:
                    {
                        // The lookup is queued to the dispatcher with the removal, so it runs on
                        // the UI thread after any add queued before it.
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(
                            (System.Threading.ThreadStart)delegate
                            {
                                var model = _sets.FirstOrDefault(a => a.Report == e.Element as Report);
                                if (model != null) { _sets.Remove(model); OnPropertyChanged("Reports"); }
                            });
                    } break;
            }
        }

        /// <summary>
        /// Gets the command that deletes all of the selected object(s).
        /// </summary>
        public CommandViewModel DeleteReportsCommand
        {
            get
            {
                if (_deleteReportsCommand == null)
                {
                    // This is created on first read, which happens when InitializeCommandsInternal
                    // builds _childCommands. The recycle-bin flag is passed on to the delete
                    // confirmation.
                    _deleteReportsCommand = new CommandViewModel(new RelayCommand(val => UIResponseHelpers.ConfirmReportDelete(SelectedSets.Cast<ReportDBPreviewViewModel>().Select(a => a.Report).ToArray(), (Directory is RPTRecycleDirectory)), Delete_CanExecute), LORRIRIA.Properties.Resources.Delete);
                    _deleteReportsCommand.BindLocalizedStringToObject(CommandTextKeys.WORD_REPORT_DELETE, CommandTextKeys.RESOURCE_SET);
                }
                return _deleteReportsCommand;
            }
        }



        /// <summary>
        /// Gets the command that open all of the selected report(s).
        /// </summary>
        public CommandViewModel OpenReportsCommand { get; private set; }

        /// <summary>
        /// Gets the command that shows the selected dataset's properties
        /// </summary>
        public CommandViewModel ReportPropertiesCommand { get; private set; }

        #endregion

        #region Command Logic
        /// <summary>
        /// Delete Command Logic.
        /// </summary>
        /// <param name="obj">NULL</param>
        /// <returns>True if at least one data set is selected and the current user has the correct permissions, false otherwise.</returns>
        protected virtual bool Delete_CanExecute(object obj)
        {
            // Delete and Move share the same rule: a non-empty selection, an unexpired trial and
            // the MoveDeleteReports permission.
            return ((SelectedSets.Count > 0) && (!Secure.IsTrialExpired) &&
                (Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteReports)));
        }

        /// <summary>
        /// Open Command Logic.
        /// </summary>
        /// <param name="obj">NULL</param>
        /// <returns>True if at least one data set is selected and the trial has not expired, false otherwise.</returns>
        protected virtual bool Open_CanExecute(object obj)
        {
            return ((SelectedSets.Count > 0) && (!Secure.IsTrialExpired));
        }

        /// <summary>
        /// Move Command Logic.
        /// </summary>
        /// <param name="obj">NULL</param>
        /// <returns>True if at least one data set is selected and the current user has the correct permissions, false otherwise.</returns>
        protected virtual bool Move_CanExecute(object obj)
        {
            return ((SelectedSets.Count > 0) && (!Secure.IsTrialExpired) &&
                (Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteReports)));
        }

        /// <summary>
        /// Rename Command Logic.
        /// </summary>
        /// <param name="obj">NULL</param>
        /// <returns>True if only one data set is selected and the current user has the correct permissions, false otherwise.</returns>
        protected virtual bool Rename_CanExecute(object obj)
        {
            // Renaming is refused when the report is signed by a locked user or is currently open
            // in the main window. The open reports are copied into a list before they are
            // searched.
            return ((SelectedSets.Count == 1) && ((SelectedSets[0].SignedUser == null) || (!SelectedSets[0].SignedUser.IsLocked)) && (!new List<MTReport>(MainWindow.OpenReports).Any(r => r.DatabaseKey == ((SelectedSets[0] as IHaveDatabaseKey).DatabaseKey))) && (!Secure.IsTrialExpired) &&
                (Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteReports)));
        }

        /// <summary>
        /// SaveToFile Command Logic.
        /// </summary>
        /// <param name="obj">NULL</param>
        /// <returns>True if at least one data set is selected and the current user has the correct permissions, false otherwise.</returns>
        protected virtual bool SaveToFile_CanExecute(object obj)
        {
            // Saving to file is governed by SavePrintDatasets, not by MoveDeleteReports.
            return ((SelectedSets.Count > 0) && (!Secure.IsTrialExpired) &&
                (Secure.CurrentUserHasPermission(UserPermissions.SavePrintDatasets)));
        }
        #endregion

        public override bool CanDeleteFolder
        {
            get
            {
                return base.CanDeleteFolder && Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteReports);
            }
        }

        #region Drag & Drop
        /// <summary>
        /// Database previews are moved into this folder. File previews are passed to
        /// MTFILE.Report.Put. Objects of any other type are skipped.
        /// </summary>
        public override void CopyObjectsHere(IEnumerable<object> o)
        {
            foreach(ReportDBPreviewViewModel r in o.OfType<ReportDBPreviewViewModel>())
            {
                MTDB.MoveReport(r.Report, Directory);
            }
            foreach (ReportFilePreviewViewModel r in o.OfType<ReportFilePreviewViewModel>())
            {
                MTFILE.Report.Put(r.GetReport());
            }
        }

        public override bool CanCopyHere(DirectoryViewModel folder)
        {
            // Drops are accepted only onto report folders, with an unexpired trial and the
            // MoveDeleteReports permission.
            return base.CanCopyHere(folder) && !Secure.IsTrialExpired && Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteReports) && folder is RPTDirectoryViewModel;
        }
        #endregion
    }
}
