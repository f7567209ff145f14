// Stand-in for the charting library's plotters: a plotter hosts its children in a plain canvas
// and keeps the visible data rectangle and the transform between data and screen points.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Research.DynamicDataDisplay.Charts;
using Microsoft.Research.DynamicDataDisplay.Charts.Navigation;
using Microsoft.Research.DynamicDataDisplay.DataSources;

namespace Microsoft.Research.DynamicDataDisplay
{
    public class PlotterChildrenCollection : ObservableCollection<UIElement>
    {
        public void AddMany(IEnumerable<UIElement> children)
        {
            foreach (UIElement child in children)
                Add(child);
        }
    }

    public class Plotter : ContentControl
    {
        private readonly Canvas _host = new Canvas();

        public Plotter()
        {
            Content = _host;
            Children = new PlotterChildrenCollection();
            Children.CollectionChanged += Children_CollectionChanged;
        }

        public PlotterChildrenCollection Children { get; private set; }

        /// <summary>
        /// This stub only puts children into the canvas. The library's plotter also attaches each
        /// plotter element it receives to itself, which never happens here.
        /// </summary>
        private void Children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
                _host.Children.Clear();
            if (e.OldItems != null)
                foreach (UIElement child in e.OldItems)
                    _host.Children.Remove(child);
            if (e.NewItems != null)
                foreach (UIElement child in e.NewItems)
                    _host.Children.Add(child);
        }
    }

    public class Plotter2D : Plotter
    {
        public Plotter2D()
        {
            Viewport = new Viewport2D(this);
        }

        public Viewport2D Viewport { get; private set; }

        public CoordinateTransform Transform
        {
            get { return Viewport.Transform; }
        }

        public DataRect Visible
        {
            get { return Viewport.Visible; }
            set { Viewport.Visible = value; }
        }
    }

    /// <summary>A plotter with its two axes and a cursor that selects points of its line graphs.</summary>
    public class ChartPlotter : Plotter2D
    {
        public ChartPlotter()
        {
            HorizontalAxis = new HorizontalAxis();
            MouseCursor = new CursorCoordinateGraph();
            Children.Add(HorizontalAxis);
            Children.Add(new VerticalAxis());
            Children.Add(MouseCursor);
        }

        public HorizontalAxis HorizontalAxis { get; private set; }

        public CursorCoordinateGraph MouseCursor { get; private set; }
    }

    public class ExtendedPropertyChangedEventArgs : PropertyChangedEventArgs
    {
        public ExtendedPropertyChangedEventArgs(string propertyName) : base(propertyName)
        {
        }
    }

    /// <summary>The visible data rectangle of a plotter and the transform it gives.</summary>
    public class Viewport2D
    {
        private readonly FrameworkElement _host;
        private DataRect _visible = new DataRect(0, 0, 1, 1);

        public Viewport2D(FrameworkElement host)
        {
            _host = host;
            Transform = new CoordinateTransform(_visible, Output);
            host.SizeChanged += (sender, e) =>
            {
                Transform = new CoordinateTransform(_visible, Output);
                OnPropertyChanged("Transform");
                ContentBoundsChanged?.Invoke(this, EventArgs.Empty);
            };
        }

        public event EventHandler<ExtendedPropertyChangedEventArgs> PropertyChanged;

        public event EventHandler ContentBoundsChanged;

        public DataRect Visible
        {
            get { return _visible; }
            set
            {
                if (_visible.Equals(value))
                    return;
                _visible = value;
                Transform = new CoordinateTransform(_visible, Output);
                OnPropertyChanged("Visible");
                OnPropertyChanged("Transform");
            }
        }

        public CoordinateTransform Transform { get; private set; }

        /// <summary>The screen area the data is shown in; a unit square before the first layout.</summary>
        private Rect Output
        {
            get
            {
                return _host.ActualWidth > 0 && _host.ActualHeight > 0 ? new Rect(0, 0, _host.ActualWidth, _host.ActualHeight) : new Rect(0, 0, 1, 1);
            }
        }

        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new ExtendedPropertyChangedEventArgs(name));
        }
    }

    /// <summary>A data rectangle: X grows to the right, Y grows upwards.</summary>
    public struct DataRect
    {
        public DataRect(double xMin, double yMin, double width, double height)
        {
            XMin = xMin;
            YMin = yMin;
            Width = width;
            Height = height;
        }

        public double XMin { get; }
        public double YMin { get; }
        public double Width { get; }
        public double Height { get; }
        public double XMax { get { return XMin + Width; } }
        public double YMax { get { return YMin + Height; } }

        public static implicit operator DataRect(Rect rect)
        {
            return new DataRect(rect.X, rect.Y, rect.Width, rect.Height);
        }

        public static implicit operator Rect(DataRect rect)
        {
            return new Rect(rect.XMin, rect.YMin, rect.Width, rect.Height);
        }
    }

    /// <summary>Maps data points to screen points and back: the visible rectangle fills the output.</summary>
    public class CoordinateTransform
    {
        private readonly Rect _output;

        public CoordinateTransform(DataRect visible, Rect output)
        {
            ViewportRect = visible;
            _output = output;
        }

        public DataRect ViewportRect { get; private set; }

        public Point DataToScreen(Point p)
        {
            return new Point(
                _output.Left + (p.X - ViewportRect.XMin) / ViewportRect.Width * _output.Width,
                _output.Top + (ViewportRect.YMax - p.Y) / ViewportRect.Height * _output.Height);
        }

        public Point ScreenToData(Point p)
        {
            return new Point(
                ViewportRect.XMin + (p.X - _output.Left) / _output.Width * ViewportRect.Width,
                ViewportRect.YMax - (p.Y - _output.Top) / _output.Height * ViewportRect.Height);
        }
    }

    public static class CoordinateTransformExtensions
    {
        public static Point DataToScreen(this Point p, CoordinateTransform transform)
        {
            return transform.DataToScreen(p);
        }

        public static Point ScreenToData(this Point p, CoordinateTransform transform)
        {
            return transform.ScreenToData(p);
        }
    }

    public static class RectExtensions
    {
        public static Point GetCenter(this Rect rect)
        {
            return new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
        }

        /// <summary>Scales the rectangle about the point by the ratio.</summary>
        public static Rect Zoom(this Rect rect, Point to, double ratio)
        {
            return new Rect(to.X - (to.X - rect.X) * ratio, to.Y - (to.Y - rect.Y) * ratio, rect.Width * ratio, rect.Height * ratio);
        }
    }

    public static class Plotter2DExtensions
    {
        public static LineGraph AddLineGraph(this Plotter2D plotter, IPointDataSource pointSource, Pen linePen)
        {
            var graph = new LineGraph { DataSource = pointSource, LinePen = linePen };
            plotter.Children.Add(graph);
            return graph;
        }
    }
}
