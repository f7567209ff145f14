/*
 * Holds the state a menu or toolbar entry binds to: a command, its label, an optional parameter, a
 * 16-pixel icon, visibility, a checked flag and nested child entries, so entries can form a tree.
 * Each setter ignores a value equal to the current one and otherwise stores it and calls
 * OnPropertyChanged with the property's name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using MTCommon;

namespace LORRIRIA.Helper_Classes
{
    public partial class CommandViewModel : NotifyPropertyChangedBase
    {
        #region Fields

        private ICommand _Command;
        private string _Name;
        private Image _image;
        private string _imageSource;
        private bool _IsVisible = true;
        private bool _isChecked;
        /// <summary>
        /// Starts as an empty collection, so ChildCommands is never null unless a caller assigns
        /// null.
        /// </summary>
        private ObservableCollection<CommandViewModel> _ChildCommands = new ObservableCollection<CommandViewModel>();

        #endregion

        #region Constructors

        /// <summary>
        /// Chains to the two-argument constructor first, then replaces the empty list with a new
        /// collection filled from children in their order.
        /// </summary>
        public CommandViewModel(ICommand command, string name, IEnumerable<CommandViewModel> children) : this(command, name)
        {
            _ChildCommands = new ObservableCollection<CommandViewModel>(children);
        }

        public CommandViewModel(ICommand command, string name)
        {
            Command = command;
            Name = name;
        }

        /// <summary>
        /// A command that is run with the given parameter, such as the report it acts on.
        /// </summary>
        public CommandViewModel(ICommand command, string name, object parameter) : this(command, name)
        {
            Parameter = parameter;
        }

        /// <summary>
        /// Sets the three properties itself rather than chaining, so the child list stays the empty
        /// one from the field initializer.
        /// </summary>
        public CommandViewModel(ICommand command, string name, bool isVisible)
        {
            Command = command;
            Name = name;
            IsVisible = isVisible;
        }

        #endregion

        #region Properties

        public ICommand Command
        {
            get { return _Command; }
            set
            {
                if (value == _Command)
                    return;

                _Command = value;
                OnPropertyChanged("Command");
            }
        }

        public string Name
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

        public Image Image
        {
            get { return _image; }
        }

        public string ImageSource
        {
            get { return _imageSource; }
            set
            {
                if (value.Equals(_imageSource))
                    return;

                _imageSource = value;
                // Builds a 16 by 16 centered Image whose bitmap is loaded from the string as an
                // absolute URI, so a relative path makes the Uri constructor throw
                // UriFormatException.
                _image = new Image
                {
                    Height = 16,
                    Width = 16,
                    HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                    Source = BitmapFrame.Create(new Uri(_imageSource, UriKind.Absolute))
                };

                // Image has no setter, so its change is announced here, and the notification names
                // Image rather than ImageSource.
                OnPropertyChanged("Image");
            }
        }

        public bool IsVisible
        {
            get { return _IsVisible; }
            set
            {
                if (value == _IsVisible)
                    return;

                _IsVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                if (value == _isChecked)
                    return;

                _isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        public virtual ObservableCollection<CommandViewModel> ChildCommands
        {
            get { return _ChildCommands; }
            set
            {
                if (value == _ChildCommands)
                    return;

                _ChildCommands = value;
                OnPropertyChanged("ChildCommands");
            }
        }

        private object _Parameter;
        public object Parameter
        {
            get { return _Parameter; }
            set
            {
                // The == on object compares references, so assigning another boxed copy of an
                // equal value, such as a second boxed 5, still stores it and notifies.
                if (value == _Parameter)
                    return;

                _Parameter = value;
                OnPropertyChanged("Parameter");
            }
        }

        #endregion
    }
}
