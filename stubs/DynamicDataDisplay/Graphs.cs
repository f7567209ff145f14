// Stand-in for the charting library's graphs, data sources, markers and axes: each keeps what it
// is handed and draws nothing of its own.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Research.DynamicDataDisplay.Charts.Navigation;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Microsoft.Research.DynamicDataDisplay.PointMarkers;

namespace Microsoft.Research.DynamicDataDisplay.DataSources
{
    public interface IPointEnumerator : IDisposable
    {
        bool MoveNext();
        void GetCurrent(ref Point p);
        void ApplyMappings(DependencyObject target);
    }

    public interface IPointDataSource
    {
        event EventHandler DataChanged;
        IPointEnumerator GetEnumerator(DependencyObject context);
    }

    /// <summary>A source whose points can also be read by index.</summary>
    public interface IPointDataSource<T> : IPointDataSource
    {
        T this[int index] { get; }
        int Length { get; }
    }
}

namespace Microsoft.Research.DynamicDataDisplay
{
    public class LineGraph : FrameworkElement
    {
        public IPointDataSource DataSource { get; set; }

        public Pen LinePen { get; set; }

        public event CursorCoordinateGraph.CursorSelectionChangedEvent CursorSelectionChanged;

        internal void OnCursorSelectionChanged(int index)
        {
            CursorSelectionChanged?.Invoke(this, new CursorCoordinateEventArgs(index, this));
        }
    }

    public class ElementMarkerPointsGraph : FrameworkElement
    {
        public IPointDataSource DataSource { get; set; }

        public ElementPointMarker Marker { get; set; }
    }
}

namespace Microsoft.Research.DynamicDataDisplay.PointMarkers
{
    public abstract class ElementPointMarker
    {
    }

    public abstract class ShapeElementPointMarker : ElementPointMarker
    {
        public double Size { get; set; }
        public Brush Brush { get; set; }
        public Brush Fill { get; set; }
    }

    public class CircleElementPointMarker : ShapeElementPointMarker
    {
    }
}

namespace Microsoft.Research.DynamicDataDisplay.Charts
{
    public class NumericAxis : Control
    {
        /// <summary>Makes the axis read its labels again.</summary>
        public void ForceUpdate()
        {
            InvalidateVisual();
        }
    }

    public class HorizontalAxis : NumericAxis
    {
    }

    public class VerticalAxis : NumericAxis
    {
    }
}

namespace Microsoft.Research.DynamicDataDisplay.Charts.Navigation
{
    public class CursorCoordinateEventArgs : EventArgs
    {
        public CursorCoordinateEventArgs(int index, LineGraph selectedGraph)
        {
            Index = index;
            SelectedGraph = selectedGraph;
        }

        public int Index { get; private set; }

        public LineGraph SelectedGraph { get; private set; }
    }

    /// <summary>The plotter's cursor: it selects one point of one line graph, which tells its listeners.</summary>
    public class CursorCoordinateGraph : FrameworkElement
    {
        public delegate void CursorSelectionChangedEvent(object sender, CursorCoordinateEventArgs e);

        public void Select(int index, LineGraph graph)
        {
            graph.OnCursorSelectionChanged(index);
        }

        /// <summary>The cursor keeps no selection of its own, so there is nothing to clear.</summary>
        public void DeSelect()
        {
        }
    }
}
