using System;
using System.Collections.ObjectModel;
using Microsoft.Research.DynamicDataDisplay;
using MTCommon;
using VelleNix.Units;

namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// A part of a report that is told when it is attached to a report and detached from it.
    /// </summary>
    public interface IReportElement<T>
    {
        T Report { get; }
        void OnReportAttached(T report);
        void OnReportDetached(T report);
    }

    public class GraphSelectionChangedEventArgs : EventArgs
    {
        public GraphSelectionChangedEventArgs(int index)
        {
            Index = index;
        }

        /// <summary>The selected reading of the series, counted over all its segments.</summary>
        public int Index { get; private set; }
    }

    /// <summary>
    /// One vertical axis of a graph: the series of one unit family, drawn on one plotter.
    /// </summary>
    public sealed class AxisInfo
    {
        public AxisInfo(Plotter2D plotter, Unit baseUnit)
        {
            Plotter = plotter;
            BaseUnit = baseUnit;
            Providers = new ObservableCollection<DataGraphProvider>();
        }

        public Plotter2D Plotter { get; private set; }

        public ObservableCollection<DataGraphProvider> Providers { get; private set; }

        public Unit BaseUnit { get; private set; }

        /// <summary>The unit the axis's first series is shown in, or the base unit without series.</summary>
        public Unit DisplayUnit
        {
            get { return Providers.Count > 0 ? Providers[0].View.Unit : BaseUnit; }
        }
    }

    /// <summary>
    /// The time range a graph shows.
    /// </summary>
    public sealed class HorizontalScaleInfo : NotifyPropertyChangedBase
    {
        private DateTime _start;
        private DateTime _end;

        public HorizontalScaleInfo(DateTime start, DateTime end)
        {
            _start = start;
            _end = end;
        }

        public DateTime Start
        {
            get { return _start; }
            set { if (_start == value) return; _start = value; OnPropertyChanged("Start"); }
        }

        public DateTime End
        {
            get { return _end; }
            set { if (_end == value) return; _end = value; OnPropertyChanged("End"); }
        }
    }

    public sealed class HorizontalScaleInfoVM : NotifyPropertyChangedBase
    {
        private readonly HorizontalScaleInfo _scale;
        private readonly bool _isEnabled;

        /// <summary>
        /// The range can be edited only when enabled: a graph scrolling with its readings keeps its own.
        /// </summary>
        public HorizontalScaleInfoVM(HorizontalScaleInfo scale, bool isEnabled)
        {
            _scale = scale;
            _isEnabled = isEnabled;
        }

        public bool IsEnabled { get { return _isEnabled; } }

        public DateTime Start
        {
            get { return _scale.Start; }
            set { _scale.Start = value; OnPropertyChanged("Start"); }
        }

        public DateTime End
        {
            get { return _scale.End; }
            set { _scale.End = value; OnPropertyChanged("End"); }
        }
    }
}
