using System;
using System.Windows;
using System.Windows.Input;
using MTCommon;

namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// How a series shows one of its annotations: whether the label stays open and where it sits
    /// from the annotated reading. The annotation itself is set again after loading.
    /// </summary>
    [Serializable]
    public class DGPAnnotation : NotifyPropertyChangedBase
    {
        [NonSerialized]
        private VSAnnotation _vsAnnotation;
        private bool _isSticky;
        private Point _location;

        public DGPAnnotation(VSAnnotation annotation)
        {
            _vsAnnotation = annotation;
        }

        public VSAnnotation VSAnnotation
        {
            get { return _vsAnnotation; }
            set { _vsAnnotation = value; }
        }

        public bool IsSticky
        {
            get { return _isSticky; }
            set { if (_isSticky == value) return; _isSticky = value; OnPropertyChanged("IsSticky"); }
        }

        /// <summary>The label's screen offset from the annotated reading.</summary>
        public Point Location
        {
            get { return _location; }
            set { if (_location == value) return; _location = value; OnPropertyChanged("Location"); }
        }
    }

    /// <summary>
    /// An annotation of a series as shown on its graph, at the annotated reading.
    /// </summary>
    public class DGPAnnotationViewModel : AnnotationViewModel
    {
        private readonly DataGraphProvider _provider;
        private readonly DGPAnnotation _annotation;
        private readonly int _index;

        public DGPAnnotationViewModel(DataGraphProvider provider, DGPAnnotation annotation, int index, bool readOnly)
            : base(provider.LineBrush, readOnly, annotation.IsSticky)
        {
            _provider = provider;
            _annotation = annotation;
            _index = index;
        }

        public DGPAnnotation DGPAnnotation
        {
            get { return _annotation; }
        }

        public override bool IsSticky
        {
            get { return _annotation.IsSticky; }
            set { if (_annotation.IsSticky == value) return; _annotation.IsSticky = value; OnPropertyChanged("IsSticky"); }
        }

        public override Visibility Visibility
        {
            get { return _provider.Visible ? Visibility.Visible : Visibility.Hidden; }
        }

        /// <summary>The annotated reading; it cannot be moved off it.</summary>
        public override Point Position
        {
            get { return _provider.GetReadingPoint(_index); }
            set { }
        }

        public override Point AnnotationLocation
        {
            get { return _annotation.Location; }
            set { if (_annotation.Location == value) return; _annotation.Location = value; OnPropertyChanged("AnnotationLocation"); }
        }

        public override string AnnotationText
        {
            get { return _annotation.VSAnnotation.AnnotationText; }
            set { _annotation.VSAnnotation.AnnotationText = value; }
        }

        protected override ICommand InitializeDeleteCommand()
        {
            return new MTControls.Helpers.RelayCommand(o => _provider.View.Annotations.Remove(_index));
        }
    }
}
