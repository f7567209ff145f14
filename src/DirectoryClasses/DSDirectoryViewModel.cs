using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using LORRIRIA.Database;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Security;
using MTControls.Helpers;

namespace LORRIRIA.DirectoryClasses
{
    /// <summary>
    /// Directory ViewModel for a <see cref="DSDirectory"/>: its child folders and its datasets.
    /// </summary>
    public class DSDirectoryViewModel : DBDirectoryViewModel
    {
        private CommandViewModel _deleteDatasetsCommand;

        /// <summary>
        /// The commands on the datasets of this folder, handed to each dataset preview.
        /// </summary>
        protected CommandsViewModel _childCommands;

        private ObservableCollection<DatasetPreviewViewModel> _SelectedSets = new ObservableCollection<DatasetPreviewViewModel>();

        protected ObservableCollection<DatasetPreviewViewModel> _sets;

        public DSDirectoryViewModel(DSDirectory directory, DSDirectoryViewModel parent)
            : base(directory, parent)
        {
        }

        protected override void InitializeCommandsInternal()
        {
            base.InitializeCommandsInternal();

            _menuItems.Add(null);
            var deleteCmd = new CommandViewModel(new RelayCommand(nullObj => MTDB.MoveDSFolderToRecycle(Directory), nullObj => CanDeleteFolder), Resources.DeleteFolder);
            deleteCmd.BindLocalizedStringToObject(CommandTextKeys.WORD_DELETE_FOLDER, CommandTextKeys.RESOURCE_SET);
            _menuItems.Add(deleteCmd);

            var moveCmd = new CommandViewModel(new RelayCommand(val => MoveDatasets(SelectedSets.ToArray()), Move_CanExecute), Resources.MoveToFolder);
            moveCmd.BindLocalizedStringToObject(CommandTextKeys.WORD_REPORT_MOVE, CommandTextKeys.RESOURCE_SET);

            OpenDatasetsCommand = new CommandViewModel(new RelayCommand(val => OpenDatasets(SelectedSets.ToArray()), CanOpen), Resources.OpenDataset);

            var addToReportCmd = new OpenReportsCommandViewModel(report => AddToReport((Reports.MTReport)report, SelectedSets.ToArray()));

            _childCommands = new CommandsViewModel(OpenDatasetsCommand, addToReportCmd, moveCmd, null, DeleteDatasetsCommand);
        }

        public CommandViewModel OpenDatasetsCommand { get; private set; }

        /// <summary>
        /// Shows each dataset as a graph of all its channels.
        /// </summary>
        private void OpenDatasets(IEnumerable<DatasetPreviewViewModel> models)
        {
            foreach (DatasetPreviewViewModel model in models)
                MainWindowRef.CheckDisplayReport(new Reports.Graph.MTGraph(model.Dataset.GetFullString(), Series(model)));
        }

        /// <summary>
        /// Adds all channels of each dataset to an open report.
        /// </summary>
        private static void AddToReport(Reports.MTReport report, IEnumerable<DatasetPreviewViewModel> models)
        {
            foreach (DatasetPreviewViewModel model in models)
                report.Children.AddMany(Series(model));
        }

        private static List<Reports.DSViewStates.ViewStateBase> Series(DatasetPreviewViewModel model)
        {
            VelleNix.Dataset dataset = MTDB.GetDataset(model.Dataset);
            return Enumerable.Range(0, dataset.Device.Channels.Count).Select(i => (Reports.DSViewStates.ViewStateBase)new Reports.DSViewStates.DatasetViewState(dataset, i)).ToList();
        }

        private void MoveDatasets(IEnumerable<DatasetPreviewViewModel> models)
        {
            var moveFolderSelect = new TreeViewSelectWindow(true, false);
            if (moveFolderSelect.ShowDialog() == true)
                moveFolderSelect.SelectedDirectory.CopyObjectsHere(models);
        }

        protected override DBDirectoryViewModel CreateViewModelChild(Directory child)
        {
            return child is DSRecycleDirectory ? new DSRecycleDirectoryViewModel((DSRecycleDirectory)child, this) : new DSDirectoryViewModel(child as DSDirectory, this);
        }

        public DSDirectory Directory { get { return _directory as DSDirectory; } }

        /// <summary>
        /// Gets or sets the datasets selected in the tree.
        /// </summary>
        public ObservableCollection<DatasetPreviewViewModel> SelectedSets
        {
            get { return _SelectedSets; }
            set
            {
                if (value == _SelectedSets)
                    return;
                _SelectedSets = value;
                OnPropertyChanged("SelectedSets");
            }
        }

        /// <summary>
        /// The folder's datasets, read from the database on first access and then kept in step
        /// with the folder.
        /// </summary>
        public ReadOnlyObservableCollection<DatasetPreviewViewModel> Datasets
        {
            get
            {
                if (_sets == null)
                {
                    if (Directory.CanLoadChildren())
                        MTDB.PopulateFolder(_directory);
                    _sets = new ObservableCollection<DatasetPreviewViewModel>(Directory.Datasets.Select(d => new DatasetPreviewViewModel(d, _childCommands)).ToList());
                    Directory.Datasets.AssociationChanged += Datasets_AssociationChanged;
                }
                return new ReadOnlyObservableCollection<DatasetPreviewViewModel>(_sets);
            }
        }

        private void Datasets_AssociationChanged(object sender, CollectionChangeEventArgs e)
        {
            var dataset = e.Element as Database.Dataset;
            if (e.Action == CollectionChangeAction.Add)
            {
                var model = new DatasetPreviewViewModel(dataset, _childCommands);
                Application.Current.Dispatcher.BeginInvoke(new Action(() => { _sets.Add(model); OnPropertyChanged("Datasets"); }));
            }
            else if (e.Action == CollectionChangeAction.Remove)
            {
                // Looked up on the UI thread, after any add queued before it.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    var model = _sets.FirstOrDefault(a => a.Dataset == dataset);
                    if (model != null) { _sets.Remove(model); OnPropertyChanged("Datasets"); }
                }));
            }
        }

        /// <summary>
        /// Gets the command that deletes the selected datasets: to the recycle bin, or for good
        /// from the bin.
        /// </summary>
        public CommandViewModel DeleteDatasetsCommand
        {
            get
            {
                if (_deleteDatasetsCommand == null)
                {
                    _deleteDatasetsCommand = new CommandViewModel(new RelayCommand(val => UIResponseHelpers.ConfirmDatasetDelete(SelectedSets.Select(a => a.Dataset).ToArray(), IsRecycleBin), Delete_CanExecute), Resources.Delete);
                    _deleteDatasetsCommand.BindLocalizedStringToObject(CommandTextKeys.WORD_REPORT_DELETE, CommandTextKeys.RESOURCE_SET);
                }
                return _deleteDatasetsCommand;
            }
        }

        /// <summary>
        /// Whether the selected datasets can be opened: a selection and an unexpired trial.
        /// </summary>
        protected virtual bool CanOpen(object sender)
        {
            return SelectedSets.Count > 0 && !Secure.IsTrialExpired;
        }

        protected virtual bool Delete_CanExecute(object obj)
        {
            return SelectedSets.Count > 0 && !Secure.IsTrialExpired && Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteDatasets);
        }

        protected virtual bool Move_CanExecute(object obj)
        {
            return SelectedSets.Count > 0 && !Secure.IsTrialExpired && Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteDatasets);
        }

        public override bool CanDeleteFolder
        {
            get { return base.CanDeleteFolder && Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteDatasets); }
        }

        /// <summary>
        /// Dataset previews dropped here are moved into this folder.
        /// </summary>
        public override void CopyObjectsHere(IEnumerable<object> o)
        {
            foreach (DatasetPreviewViewModel d in o.OfType<DatasetPreviewViewModel>())
                MTDB.MoveDataset(d.Dataset, Directory);
        }

        public override bool CanCopyHere(DirectoryViewModel folder)
        {
            return base.CanCopyHere(folder) && !Secure.IsTrialExpired && Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteDatasets) && folder is DSDirectoryViewModel;
        }
    }
}
