/*
 * Abstract base for nodes of a folder tree shown in a bound view: each node keeps its parent,
 * raises change notifications for selection, expansion, name and edit mode, and supplies an icon,
 * an indent and a drag-preview text. Expanding a node expands its ancestors through the parent
 * chain. The copy checks use ancestry via HasParent, while the copying itself is left to the
 * abstract plural methods, to which the single-item methods forward. Menu commands are built on
 * the first InitializeCommands call and stored in the protected list that MenuItems exposes
 * read-only.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MTControls.Helpers;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;

namespace LORRIRIA.DirectoryClasses
{
    [DebuggerDisplay("DirectoryViewModel: {Name}")]
    public abstract class DirectoryViewModel : ViewModelCBBase, IAcceptDragPreviews
    {
        #region Data

        /// <summary>
        /// Indent added per level of depth; see Offset.
        /// </summary>
        protected const int ICON_OFFSET = 6;

        /// <summary>
        /// Filled by InitializeCommandsInternal; subclasses may add further commands to it.
        /// </summary>
        protected ObservableCollection<CommandViewModel> _menuItems = new ObservableCollection<CommandViewModel>();

        private DirectoryViewModel      _parent;
        /// <summary>
        /// Set after the first InitializeCommands run so the menu commands are not added twice.
        /// </summary>
        private bool                    _initialized;
        private bool                    _isSelected;        // = false
        private bool                    _isExpanded;        // = false
        private string                  _Name;
        private bool                    _isInEditMode;      // = false
        /// <summary>
        /// Null until Icon is first read and never reset here, so a later change in IconURI is not
        /// picked up.
        /// </summary>
        private ImageSource             _cachedIcon;

        #endregion // Data

        #region Constructors

        public DirectoryViewModel(DirectoryViewModel parent)
        {
            this._parent = parent;
        }

        #endregion // Constructors

        #region Public Members

        /// <summary>
        /// Returns a read-only list of commands 
        /// that can be used in a menu.
        /// </summary>
        public ReadOnlyObservableCollection<CommandViewModel> MenuItems
        {
            // A new wrapper is returned on each read, but it views the same list, so later
            // additions to _menuItems still show through it.
            get { return new ReadOnlyObservableCollection<CommandViewModel>(_menuItems); }
        }

        public bool IsSelected { get { return _isSelected; } set { if (_isSelected != value) { _isSelected = value; OnPropertyChanged("IsSelected"); } } }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (value == _isExpanded)
                    return;

                _isExpanded = value;

                // Only expanding propagates: setting the parent to true recurses upward until the
                // root or an ancestor that is already expanded. Collapsing leaves ancestors as
                // they are.
                if (_isExpanded)
                {
                    if (_parent != null)
                        _parent.IsExpanded = true;
                }

                OnPropertyChanged("IsExpanded");
            }
        }

        public virtual ReadOnlyObservableCollection<DirectoryViewModel> Children
        {
            // The base class has no child list, so reading this throws unless a subclass overrides
            // it.
            get { throw new NotSupportedException(); }
        }

        public virtual string Name
        {
            get { return _Name; }
            set
            {
                if (value == _Name)
                    return;

                _Name = value;

                OnPropertyChanged("Name");
            }
        }


        /// <summary>
        /// Gets/sets whether this object is in edit mode.
        /// </summary>
        public bool IsInEditMode
        {
            get { return _isInEditMode; }
            set
            {
                if (value == _isInEditMode)
                    return;

                _isInEditMode = value;

                // Only leaving edit mode (true to false) calls CompleteNameEdit, and it runs
                // before the IsInEditMode notification is raised.
                if (!_isInEditMode)
                    this.CompleteNameEdit();

                OnPropertyChanged("IsInEditMode");
            }
        }

        /// <summary>
        /// Empty hook; subclasses override it to act on the edited name.
        /// </summary>
        protected virtual void CompleteNameEdit()
        {

        }

        public virtual ImageSource Icon
        {
            get
            {
                if (_cachedIcon == null)
                {
                    // Get and cache the image for this Uri, so the file
                    // system isn't hit every time it is requested.
                    Uri iconUri = IconURI;
                    // Paths ending in ".scl" are loaded through the helper at size 16; any other
                    // URI is decoded directly as a bitmap frame.
                    if (iconUri.AbsolutePath.EndsWith(".scl"))
                    _cachedIcon = Helpers.GetAutoSizeIcon(iconUri, 16);
                    else
                    _cachedIcon = BitmapFrame.Create(iconUri);
                }
                return _cachedIcon;
            }
        }

        protected virtual Uri IconURI
        {
            get { return new Uri("http://icons.vendor.example/Temp%20object%20icons/Directory/folder.scl", UriKind.Absolute); }
        }

        public virtual bool CanRenameFolder { get { return false; } }

        /// <summary>
        /// Depth times ICON_OFFSET, computed by recursion up the parent chain: root 0, child 6,
        /// grandchild 12.
        /// </summary>
        public virtual int Offset
        {
            get
            {
                if (_parent == null)
                    return 0;
                else
                    return _parent.Offset + ICON_OFFSET;
            }
        }

        public virtual bool IsReadOnly
        {
            get { return false; }
        }
        #endregion // Public Members

        #region Copy Operations

        /// <summary>
        /// Wraps the single folder in a one-element array and forwards to the plural abstract
        /// method; CopyObjectHere does the same for objects.
        /// </summary>
        public virtual void CopyFolderHere(DirectoryViewModel folder)
        {
            CopyFoldersHere(new[] { folder });
        }

        public virtual void CopyObjectHere(object o)
        {
            CopyObjectsHere(new[] { o });
        }

        public abstract void CopyFoldersHere(System.Collections.Generic.IEnumerable<DirectoryViewModel> folder);
        public abstract void CopyObjectsHere(System.Collections.Generic.IEnumerable<object> o);

        /// <summary>
        /// Returns true only when folder is writable, is neither this node nor its direct child,
        /// and is not an ancestor of this node. For example, copying A into A's grandchild fails
        /// through HasParent. folder must not be null, since IsReadOnly is read on it first.
        /// </summary>
        public virtual bool CanCopyHere(DirectoryViewModel folder)
        {
            if (folder.IsReadOnly)
                return false;

            // Can't copy parent folder to child folder
            if (folder._parent == this)
                return false;

            // Can't copy into self
            if (this == folder)
                return false;

            // Can't copy into child folder
            return !HasParent(folder);
        }

        public virtual bool CanCopyHere(object o)
        {
            return false;
        }

        /// <summary>
        /// Walks up the _parent chain recursively; true when parent is any ancestor, false once the
        /// root is passed.
        /// </summary>
        protected bool HasParent(DirectoryViewModel parent)
        {
            if (_parent == null)
                return false;

            if (_parent == parent)
                return true;

            return _parent.HasParent(parent);
        }

        #endregion // Copy Operations

        #region IAcceptDragPreviews implementation


        public virtual string PreviewText
        {
            // Inserts the current Name into the localized format string.
            get { return String.Format(Resources.MoveToFolderPreviewTextFormat, this.Name); }
        }


        #endregion // IAcceptDragPreviews implementation

        #region Commands

        /// <summary>
        /// Later calls do nothing once _initialized is set.
        /// </summary>
        internal virtual void InitializeCommands()
        {
            if (!_initialized)
            {
                InitializeCommandsInternal();
                _initialized = true;
            }
        }

        /// <summary>
        /// When overriden, is used to initialize command objects and command 
        /// view models during the first time path elements 
        /// are initialized via the internal InitializeCommands method.
        /// </summary>
        protected virtual void InitializeCommandsInternal()
        {
            // Executing sets IsInEditMode to true, which starts a rename; the can-execute
            // predicate disables it for read-only nodes. The command argument is ignored.
            CommandViewModel rename = new CommandViewModel(new RelayCommand(new Action<object>(nullObj => IsInEditMode = true), new Predicate<object>(nullObj2 => !IsReadOnly)), Resources.RenameFolder);
            LocalizationHelpers.BindLocalizedStringToObject(rename, "Header", "Name");

            _menuItems.Add(rename);
        }

        /// <summary>
        /// Overrides the base hook with no bindings.
        /// </summary>
        protected override void InitializeCommandBindings()
        {
        }

        #endregion // Commands
    }
}
