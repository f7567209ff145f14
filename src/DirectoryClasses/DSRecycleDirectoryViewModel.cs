/*
 * Presents a recycle-bin folder of datasets in the directory tree. It offers three commands: empty
 * the bin, restore everything, and restore the selected datasets. It refuses opening, moving, and
 * adding subfolders. Dataset previews dropped on it go to a delete confirmation, and dropped
 * folders are moved into the bin through MTDB. Whether each command is enabled is worked out by
 * CanEmpty and CanRestore from the trial state, the MoveDeleteDatasets permission, and the bin's
 * contents or selection.
 */
using MTControls.Helpers;
using LORRIRIA.Database;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Security;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace LORRIRIA.DirectoryClasses
{
    public class DSRecycleDirectoryViewModel : DSDirectoryViewModel
    {
        public DSRecycleDirectoryViewModel(DSRecycleDirectory directory, DSDirectoryViewModel parent)
            : base(directory, parent)
        {
        }

        /// <summary>
        /// Fills the bin's own menu (_menuItems) with the empty and restore-all commands, which
        /// both use CanEmpty. It also sets the commands shown on its datasets (_childCommands).
        /// </summary>
        protected override void InitializeCommandsInternal()
        {
            var emptyCommand = new CommandViewModel(
                new RelayCommand(
                    a =>
                    {
                        // Only a Yes answer empties the bin; any other result leaves the deleted
                        // datasets untouched.
                        if(MessageBox.Show(Resources.PermDeleteConfirmation, Resources.AreYouSure, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                            MTDB.EmptyDeletedDatasets();
                    },
                    CanEmpty),
                Resources.EmptyDeletedItems);
            // Binds the command's Name property to the "EmptyDeletedItems" localized string rather
            // than keeping only the fixed text passed above.
            LocalizationHelpers.BindLocalizedStringToObject(emptyCommand, "Name", "EmptyDeletedItems");
            _menuItems.Add(emptyCommand);

            var restoreAllCommand = new CommandViewModel(
                new RelayCommand(
                    a => MTDB.RestoreDeletedDatasets(), CanEmpty),
                Resources.RestoreDeletedItems);
            LocalizationHelpers.BindLocalizedStringToObject(restoreAllCommand, "Name", "RestoreDeletedItems");
            _menuItems.Add(restoreAllCommand);

            // Restores only the currently selected previews, handing their datasets to MTDB as one
            // array.
            var restoreCommand = new CommandViewModel(
                new RelayCommand(
                    obj =>
                        MTDB.RestoreDeletedDatasets(
                            SelectedSets.Select(a => a.Dataset).ToArray()),
                    CanRestore),
                Resources.Restore);
            LocalizationHelpers.BindLocalizedStringToObject(restoreCommand, "Name", "Restore");

            // Commands offered on datasets inside the bin: restore the selection, or the inherited
            // DeleteDatasetsCommand.
            _childCommands = new CommandsViewModel(new CommandViewModel[]
            {
                restoreCommand,
                DeleteDatasetsCommand
            });
        }

        protected override DBDirectoryViewModel CreateViewModelChild(Database.Directory child)
        {
            // A recycle bin never holds subfolders, so any attempt to build a child folder view
            // model throws.
            throw new NotImplementedException(ExceptionsRes.RecycleBinsCannotHaveSubfolders);
        }

        protected override bool CanOpen(object sender)
        {
            return false;
        }

        bool CanEmpty(object nullObj)
        {
            // True only when the trial has not expired, the user may move or delete datasets, and
            // the bin is not empty; for example, zero datasets but one child folder still counts
            // as not empty.
            return !Secure.IsTrialExpired && Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteDatasets) && (Directory.Datasets.Count > 0 || Children.Count > 0);
        }

        protected override Uri IconURI
        {
            get
            {
                return new Uri("pack://application:,,,/Images/TrashCan.png", UriKind.Absolute);
            }
        }

        public override bool IsRecycleBin
        {
            get { return true; }
        }

        public override bool CanAddFolder
        {
            get
            {
                return false;
            }
        }

        public override string PreviewText
        {
            get
            {
                return Resources.DeletePreviewText;
            }
        }

        /// <summary>
        /// Dropping items here starts a delete confirmation rather than a copy; every dropped
        /// object must be a DatasetPreviewViewModel, or the Cast throws while enumerating.
        /// </summary>
        public override void CopyObjectsHere(IEnumerable<object> o)
        {
            UIResponseHelpers.ConfirmDatasetDelete(o.Cast<DatasetPreviewViewModel>().Select(a => a.Dataset), false);
        }

        protected override bool Move_CanExecute(object obj)
        {
            return false;
        }

        /// <summary>
        /// Each dropped folder is moved into the recycle bin; an item that is not a
        /// DBDirectoryViewModel makes the cast throw.
        /// </summary>
        public override void CopyFoldersHere(IEnumerable<DirectoryViewModel> folders)
        {
            foreach (var item in folders)
                MTDB.MoveDSFolderToRecycle(((DBDirectoryViewModel)item).Directory as DSDirectory);
        }

        /// <summary>
        /// Same trial and permission checks as CanEmpty, but it also needs at least one selected
        /// dataset.
        /// </summary>
        private bool CanRestore(object a)
        {
            return !Secure.IsTrialExpired &&
                Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteDatasets) &&
                SelectedSets.Count > 0;
        }
    }
}
