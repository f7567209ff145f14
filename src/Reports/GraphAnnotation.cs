/*
 * Holds a text note pinned to a graph position and adapts it to the chart's annotation view model.
 * GraphAnnotation is the serializable model: its Position is kept in data coordinates, and both
 * setters raise change notifications only when the value differs. GraphAnnotationViewModel
 * forwards Position and AnnotationText to that model and turns drag offsets from screen space into
 * data coordinates through the chart viewport's transform. Its delete command removes the model
 * from the owning graph's Annotations list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Xml.Serialization;
using MTCommon;
using System.Windows;
using Microsoft.Research.DynamicDataDisplay;
using System.Windows.Input;

namespace LORRIRIA.Reports
{
    [Serializable]
    public class GraphAnnotation : NotifyPropertyChangedBase
    {
        private string _annotationText;
        private Point _position;

        public GraphAnnotation(string annotation)
        {
            _annotationText = annotation;
        }

        public string AnnotationText
        {
            get { return _annotationText; }
            set
            {
                if (value == _annotationText)
                    return;
                _annotationText = value;
                OnPropertyChanged("AnnotationText");
            }
        }

        public Point Position
        {
            get { return _position; }
            set
            {
                if (value == _position)
                    return;
                _position = value;
                OnPropertyChanged("Position");
            }
        }
    }

    public class GraphAnnotationViewModel : AnnotationViewModel
    {
        private readonly Graph.MTGraph _graph;
        private GraphAnnotation _annotation;
        /// <summary>
        /// Annotations start sticky, and the flag lives only on the view model; GraphAnnotation
        /// does not store it.
        /// </summary>
        private bool _isSticky = true;

        public GraphAnnotationViewModel(Graph.MTGraph graph, GraphAnnotation annotation)
            : base(Brushes.Black, false, false)
        {
            _graph = graph;
            _annotation = annotation;
        }

        public override bool IsSticky
        {
            get { return _isSticky; }
            set
            {
                if (_isSticky == value)
                    return;

                _isSticky = value;
                OnPropertyChanged("IsSticky");
            }
        }

        public override Visibility Visibility
        {
            // This override always reports Visible.
            get { return Visibility.Visible; }
        }

        public override Point Position
        {
            get { return _annotation.Position; }
            set
            {
                if (_annotation.Position == value)
                    return;

                // Writing through to the model keeps the serialized position matched to what is
                // shown; the model also raises its own notification.
                _annotation.Position = value;
                OnPropertyChanged("Position");
            }
        }

        public override Point AnnotationLocation
        {
            get
            {
                // Reading always gives the origin, so a value written here is treated as an offset
                // rather than an absolute location.
                return new Point(0, 0);
            }
            set
            {
                CoordinateTransform transform = _graph.Chart.Viewport.Transform;
                // The value is a screen-space offset from the current anchor. For example, if
                // Position maps to screen point (100, 50) and the value is (10, -5), the anchor
                // becomes (110, 45); that point is converted back into data coordinates and stored
                // through Position.
                Point point = Position.DataToScreen(transform);
                Point anchor = new Point(point.X + value.X, point.Y + value.Y);
                Position = anchor.ScreenToData(transform);
            }
        }

        public override string AnnotationText
        {
            get { return _annotation.AnnotationText; }
            // There is no check here; the model's setter ignores unchanged text and raises the
            // notification itself.
            set { _annotation.AnnotationText = value; }
        }

        public GraphAnnotation Annotation { get { return _annotation; } }

        protected override ICommand InitializeDeleteCommand()
        {
            // The command captures the graph's Annotations list when it is created, so deleting
            // removes this model from that same list.
            return new DeleteAnnotationCommand(_graph.Annotations, _annotation);
        }

        public class DeleteAnnotationCommand : ICommand
        {
            private readonly IList<GraphAnnotation> _annotations;
            private readonly GraphAnnotation _annotation;

            public DeleteAnnotationCommand(IList<GraphAnnotation> annotations, GraphAnnotation annotation)
            {
                _annotations = annotations;
                _annotation = annotation;
            }

            #region ICommand Members

            public bool CanExecute(object parameter)
            {
                return true;
            }

            public event EventHandler CanExecuteChanged
            {
                // I intentionally left these empty because
                // this command never raises the event, and
                // not using the WeakEvent pattern here can
                // cause memory leaks.  WeakEvent pattern is
                // not simple to implement, so why bother.
                // Equally bad is raising/lowering visibility
                // on the instance assuming commands will auto
                // update.
                add { }
                remove { }
            }

            public void Execute(object parameter)
            {
                // Deleting twice, or after the annotation was removed elsewhere, does nothing.
                if (_annotations.Contains(_annotation))
                {
                    _annotations.Remove(_annotation);
                }
            }

            #endregion ICommand Members
        }
    }
}
