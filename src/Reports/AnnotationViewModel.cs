using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using MTCommon;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// What an annotation on a graph shows: its text at a data position, with the label offset
    /// from it on screen, and a command deleting it.
    /// </summary>
    public abstract class AnnotationViewModel : NotifyPropertyChangedBase
    {
        private ICommand _deleteCommand;
        private bool _isSticky;

        protected AnnotationViewModel(Brush brush, bool isReadOnly, bool isSticky)
        {
            Brush = brush;
            IsReadOnly = isReadOnly;
            _isSticky = isSticky;
        }

        public Brush Brush { get; private set; }

        /// <summary>A read-only annotation can be neither edited nor deleted.</summary>
        public bool IsReadOnly { get; private set; }

        /// <summary>Whether the label stays open rather than showing only while pointed at.</summary>
        public virtual bool IsSticky
        {
            get { return _isSticky; }
            set { if (_isSticky == value) return; _isSticky = value; OnPropertyChanged("IsSticky"); }
        }

        public abstract Visibility Visibility { get; }

        /// <summary>The annotated point in data coordinates.</summary>
        public abstract Point Position { get; set; }

        public abstract Point AnnotationLocation { get; set; }

        public abstract string AnnotationText { get; set; }

        /// <summary>Null for a read-only annotation.</summary>
        public ICommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null && !IsReadOnly)
                    _deleteCommand = InitializeDeleteCommand();
                return _deleteCommand;
            }
        }

        protected abstract ICommand InitializeDeleteCommand();
    }
}
