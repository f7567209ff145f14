/*
 * A tree-node view model wraps a database Directory, building its child nodes lazily on first
 * access to Children and then keeping them in step by listening to the Directory's child
 * collection and name changes. User actions such as adding a folder, renaming or dropping folders
 * go to MTDB, and the resulting changes to the Directory come back through the AssociationChanged
 * handler, which runs on the application dispatcher. Subclasses choose which view model each child
 * Directory becomes through CreateViewModelChild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LORRIRIA.Database;
using LORRIRIA.Helper_Classes;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Threading;
using MTControls.Helpers;
using System.Windows.Threading;
using LORRIRIA.Properties;
using LORRIRIA.Security;
using System.Windows.Media;
using System.Windows;


namespace LORRIRIA.DirectoryClasses
{
    /// <summary>
    /// A directory base class whose implementation depends on our backend data storage
    /// </summary>
    public abstract class DBDirectoryViewModel : DirectoryViewModel, IDragPreviewImage
    {


        /// <summary>
        /// Null means the children have not been loaded yet, and the Children getter uses it as its
        /// load-once flag.
        /// </summary>
        protected ObservableCollection<DirectoryViewModel> _children = null;
        protected Directory _directory;

        /// <summary>
        /// Called for every child Directory, both in the initial load and for each later Add event.
        /// </summary>
        protected abstract DBDirectoryViewModel CreateViewModelChild(Directory child);

        private CommandViewModel _AddFolderCommand;
        /// <summary>
        /// Static, so one preview image is loaded and shared by every instance.
        /// </summary>
        static ImageSource _previewImage;

        public DBDirectoryViewModel(Directory directory, DirectoryViewModel parent)
            : base(parent)
        {
            _directory = directory;


        }
        public CommandViewModel AddFolderCommand
        {
            get { return _AddFolderCommand; }
            set
            {
                if (value == _AddFolderCommand)
                {
                    return;
                }
                _AddFolderCommand = value;
                OnPropertyChanged("AddFolderCommand");
            }
        }

        protected override void InitializeCommandsInternal()
        {
            base.InitializeCommandsInternal();
            this.AddFolderCommand = new CommandViewModel(
                                                   new RelayCommand((nullObj) =>
                                                   {
                                                       // The new folder is not added to _children here; it
                                                       // appears when the Directory's child collection
                                                       // raises Add.
                                                       MTDB.CreateFolder(_directory, Properties.Resources.NewFolder);
                                                       // The Add handler selects the new child when the
                                                       // change started on a UI thread, and this node is
                                                       // deselected here.
                                                       IsSelected = false;
                                                   }
                                                   ,
                                                   (object nullObj) => CanAddFolder
                                                   )
                                                   , Properties.Resources.NewFolder);
            LocalizationHelpers.BindLocalizedStringToObject(this.AddFolderCommand, "DisplayName", "NewFolder");

            // Inserting at index 0 puts New Folder first in the menu.
            this._menuItems.Insert(0, AddFolderCommand);
        }


        #region Properties

        public Directory Directory
        {
            get
            {
                return _directory;
            }
        }

        public override string Name
        {
            get
            {
                return _directory.Name;
            }
            set
            {
                // Only the in-memory Directory changes here; the rename is saved to the database
                // in CompleteNameEdit through MTDB.RenameFolder.
                if (_directory.Name != value)
                {
                    _directory.Name = value;
                    this.OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Passes Name changes made directly on the Directory on to this view model's listeners.
        /// </summary>
        private void _directory_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Name")
            {
                OnPropertyChanged("Name");
            }
        }
        private void Children_AssociationChanged(object sender, CollectionChangeEventArgs e)
        {

            // Captured before BeginInvoke, because inside the callback the code always runs on the
            // application dispatcher; the value is non-null only when the event was raised on a
            // thread that has a dispatcher.
            var originatedFromUiThread = Dispatcher.FromThread(Thread.CurrentThread) != null;
            // Queued asynchronously, so _children is only ever changed on the application's
            // dispatcher thread.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                switch (e.Action)
                {
                    case CollectionChangeAction.Add:
                        {
                            var cre = CreateViewModelChild(e.Element as Directory);
                            this._children.Add(cre);
                            this.IsExpanded = true;
                            if (originatedFromUiThread)
                            {
                                cre.IsSelected = true;
                            }
                        }
                        break;

                    case CollectionChangeAction.Remove:
                        {
                            // Children are matched to the removed Directory by reference; First
                            // throws if no child wraps it.
                            var dde = _children.OfType<DBDirectoryViewModel>().First(a => a._directory == e.Element);
                            _children.Remove(dde);
                        }
                        break;
                    // Refresh events are ignored, and the existing children are not rebuilt.
                    case CollectionChangeAction.Refresh:
                        break;
                }
            }));
        }
        public override ReadOnlyObservableCollection<DirectoryViewModel> Children
        {
            get
            {

                if (_children == null)
                {
                    // When CanLoadChildren allows it, the children are reloaded from the database
                    // before they are copied.
                    if (_directory.CanLoadChildren())
                    {
                        MTDB.RefreshDir(_directory);
                    }
                    _children = new ObservableCollection<DirectoryViewModel>(_directory.Children.Select((val) => CreateViewModelChild(val)).ToList());
                    // Subscribed right after the first copy; because _children is non-null from
                    // then on, both handlers are attached only once.
                    _directory.Children.AssociationChanged += Children_AssociationChanged;
                    _directory.PropertyChanged += _directory_PropertyChanged;




                }
                // A new read-only wrapper is returned on each call, but it wraps the same
                // collection, so later adds and removes still show.
                return new ReadOnlyObservableCollection<DirectoryViewModel>(_children);
            }
        }



        protected override void CompleteNameEdit()
        {
            MTDB.RenameFolder(this._directory, this.Name);
        }

        #endregion

        #region Properties

        public virtual bool IsRecycleBin
        {
            get
            {
                return false;
            }
        }
        public virtual bool IsRoot
        {
            get
            {
                return false;
            }
        }
        public virtual bool CanAddFolder
        {
            get
            {
                return !Secure.IsTrialExpired;
            }
        }
        public virtual bool CanDeleteFolder
        {
            get
            {
              
                // A read-only directory can never be deleted; any other directory can be deleted
                // only while the trial has not expired.
                if (_directory.IsReadOnly == false)
                {
                    return !Secure.IsTrialExpired;
                }
                else
                {
                    return false;
                }
            }
        }
        #endregion

        #region IDragPreviewImage Members

        public ImageSource PreviewImage
        {
            get
            {
                if (_previewImage == null)
                {
                    _previewImage = Helpers.GetAutoSizeIcon(new Uri("pack://application:,,,/Icons/emblem-downloads.png", UriKind.Absolute), 256);
                }
                return _previewImage;
            }
        }

        public string PreviewName
        {
            get { return this.Name; }
        }

        #endregion

        public MainWindow MainWindowRef
        {
            get
            {
                return Application.Current.MainWindow as MainWindow;
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                // A node with no Directory is treated as read-only.
                if (_directory == null)
                {
                    return true;
                }
                return _directory.IsReadOnly;
            }
        }

        public override void CopyFoldersHere(IEnumerable<DirectoryViewModel> folders)
        {
            foreach (var f in folders)
            {
                // The cast throws if any folder is not a DBDirectoryViewModel; each folder's
                // Directory is passed to MTDB.MoveFolder with this node's Directory as the target.
                var df = ((DBDirectoryViewModel)f).Directory;
                MTDB.MoveFolder(df, this._directory);


            }
        }
    }
}
