/*
 * Builds a graph report around one ChartPlotter. Each child series gets a DataGraphProvider,
 * providers are grouped into one AxisInfo per unit base, and a shared GraphDatasetNormaliser maps
 * each family to a 0–1 vertical scale. Value lines, time markers and annotations live in
 * observable collections. Their change handlers attach or detach the matching lines and visuals
 * and mark the report modified. Hook wires these handlers: the parameterless constructor calls it
 * directly, and OnDeserialized calls it after loading. Loading first holds the saved providers,
 * lines and annotations in arrays, and moves them into the live collections only once
 * deserialization has finished.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using LORRIRIA.Reports.DSViewStates;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.Charts.Shapes;
using VelleNix.Units;

namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// The graph report: one plotted series per child, each unit family on its own 0–1 scale,
    /// with value lines, time-marker lines and annotations on one chart.
    /// </summary>
    [Serializable]
    public class MTGraph : MTReport
    {
        /// <summary>
        /// The single chart shared by every axis. It is the report's View and the fallback plotter
        /// returned by GetPlotterFromBaseUnit.
        /// </summary>
        private readonly ChartPlotter _chart = new ChartPlotter();
        private readonly GraphDatasetNormaliser _normaliser;
        /// <summary>
        /// One provider per child series. Its change handler subscribes to each provider's
        /// PropertyChanged and regroups the axes.
        /// </summary>
        private readonly ObservableCollection<DataGraphProvider> _providers = new ObservableCollection<DataGraphProvider>();
        private readonly ObservableCollection<ValueLine> _valueLines = new ObservableCollection<ValueLine>();
        private readonly ObservableCollection<GraphAnnotation> _annotations = new ObservableCollection<GraphAnnotation>();
        /// <summary>
        /// Cleared and refilled by RebuildAxes whenever the providers or a series' unit change.
        /// </summary>
        private readonly List<AxisInfo> _axes = new List<AxisInfo>();
        /// <summary>
        /// Keyed by marker so that RemoveMarker can find and detach the line drawn for it.
        /// </summary>
        private readonly Dictionary<TimeMarker, TimeMarkerLine> _markerLines = new Dictionary<TimeMarker, TimeMarkerLine>();
        /// <summary>
        /// Keyed by annotation so that a removed annotation's visual can be taken off the chart.
        /// </summary>
        private readonly Dictionary<GraphAnnotation, Annotation> _annotationVisuals = new Dictionary<GraphAnnotation, Annotation>();
        private bool _isVerticalLocked;
        private bool _isHorizontalAutoscrolling;

        /// <summary>Held from loading until all saved objects are read.</summary>
        private DataGraphProvider[] _savedProviders;
        private ValueLine[] _savedLines;
        private GraphAnnotation[] _savedAnnotations;

        public MTGraph()
        {
            // The normaliser must exist before Hook runs, because Hook subscribes to its Changed
            // event.
            _normaliser = new GraphDatasetNormaliser(this);
            Hook();
        }

        /// <summary>
        /// A graph of the given series, showing all their readings.
        /// </summary>
        public MTGraph(string title, IEnumerable<ViewStateBase> views) : this()
        {
            Title = title;
            Children.AddMany(views);
            // Zooming reads the series' times, so it must follow the adding of the children.
            ZoomToAll();
            // Cleared last, because setting up the graph can set the flag through its handlers and
            // setters.
            Modified = false;
        }

        protected MTGraph(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Hook is not called here. OnDeserialized calls it once the whole object graph has
            // been read.
            _normaliser = new GraphDatasetNormaliser(this);
            _isVerticalLocked = info.GetBoolean("IsVerticalLocked");
            _isHorizontalAutoscrolling = info.GetBoolean("IsHorizontalAutoscrolling");
            // Nested objects read in a serialization constructor may not be fully populated yet,
            // so they are held here rather than added.
            _savedProviders = (DataGraphProvider[])info.GetValue("Providers", typeof(DataGraphProvider[]));
            _savedLines = (ValueLine[])info.GetValue("ValueLines", typeof(ValueLine[]));
            _savedAnnotations = (GraphAnnotation[])info.GetValue("Annotations", typeof(GraphAnnotation[]));
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // Subscribes before the collections are filled, so the handlers attach lines and
            // annotation visuals and regroup the axes for the loaded items.
            Hook();
            // A saved provider keeps its colour, thickness and annotations; a series without one
            // gets a new provider.
            foreach (var view in Children)
            {
                // Matched by reference to the loaded child. If several saved providers share a
                // view, only the first is used, and saved providers with no matching child are
                // dropped.
                var provider = _savedProviders.FirstOrDefault(p => p.View == view);
                if (provider != null)
                    provider.ParentGraph = this;
                _providers.Add(provider ?? new DataGraphProvider(this, view));
            }
            foreach (var line in _savedLines)
                _valueLines.Add(line);
            foreach (var annotation in _savedAnnotations)
                _annotations.Add(annotation);
            // The holding arrays are released once their items are live.
            _savedProviders = null;
            _savedLines = null;
            _savedAnnotations = null;
            // As with a new graph, all readings are shown, and loading itself does not count as a
            // change.
            ZoomToAll();
            Modified = false;
        }

        private void Hook()
        {
            // Each call adds every handler again, so Hook must run only once per instance.
            _normaliser.Changed += Normaliser_Changed;
            _providers.CollectionChanged += Providers_CollectionChanged;
            _valueLines.CollectionChanged += ValueLines_CollectionChanged;
            _annotations.CollectionChanged += Annotations_CollectionChanged;
            TimeMarkers.CollectionChanged += TimeMarkers_CollectionChanged;
            // Marker collections already present get their lines now, because their additions
            // happened before this subscription.
            foreach (var collection in TimeMarkers)
                AddMarkers(collection);
        }

        #region Properties

        public override ReportType Type
        {
            get { return ReportType.Graph; }
        }

        /// <summary>The chart is what the main window shows.</summary>
        public override object View
        {
            get { return _chart; }
        }

        public ChartPlotter Chart
        {
            get { return _chart; }
        }

        public GraphDatasetNormaliser Normaliser
        {
            get { return _normaliser; }
        }

        public ObservableCollection<DataGraphProvider> Providers
        {
            get { return _providers; }
        }

        public ObservableCollection<ValueLine> ValueLines
        {
            get { return _valueLines; }
        }

        public IList<GraphAnnotation> Annotations
        {
            get { return _annotations; }
        }

        /// <summary>One axis per unit family shown.</summary>
        public IEnumerable<AxisInfo> Axes
        {
            get { return _axes; }
        }

        /// <summary>Whether the vertical scales are kept from being changed.</summary>
        public bool IsVerticalLocked
        {
            get { return _isVerticalLocked; }
            // Only a real change raises the notification and marks the report modified.
            set { if (_isVerticalLocked == value) return; _isVerticalLocked = value; OnPropertyChanged("IsVerticalLocked"); Modified = true; }
        }

        /// <summary>Whether the time range follows readings as they arrive.</summary>
        public bool IsHorizontalAutoscrolling
        {
            get { return _isHorizontalAutoscrolling; }
            set { if (_isHorizontalAutoscrolling == value) return; _isHorizontalAutoscrolling = value; OnPropertyChanged("IsHorizontalAutoscrolling"); Modified = true; }
        }

        #endregion

        #region Scales

        /// <summary>
        /// The plotter of the axis of the unit's family; all families share the chart.
        /// </summary>
        public Plotter2D GetPlotterFromBaseUnit(Unit baseUnit, Unit unit)
        {
            // Returns the first axis whose displayed unit shares the unit's base. Without such an
            // axis the chart itself is returned, so the result is never null.
            var axis = _axes.FirstOrDefault(a => a.DisplayUnit.Base == unit.Base);
            return axis != null ? axis.Plotter : _chart;
        }

        public void ChangeHorizontalScale(DateTime start, DateTime end)
        {
            // Only the horizontal extent changes, and the vertical bottom and height are copied.
            // Times are converted to UTC ticks to match the plotted X of readings; 10:00 to 11:00
            // gives a width of 36,000,000,000 ticks.
            DataRect visible = _chart.Visible;
            long from = start.ToUniversalTime().Ticks;
            _chart.Visible = new DataRect(from, visible.YMin, end.ToUniversalTime().Ticks - from, visible.Height);
            Modified = true;
        }

        /// <summary>
        /// Shows the axis's series in the unit and its scale from min to max in that unit.
        /// </summary>
        public void ChangeVerticalScale(AxisInfo axis, Unit unit, double min, double max)
        {
            // The units change even if the lookup below fails. In that case the new unit still
            // takes effect, but the scale is left untouched.
            foreach (var provider in axis.Providers.ToList())
                provider.View.Unit = unit;

            GraphDatasetNormaliser.GainOffset gainOffset;
            if (!_normaliser.TryGetUnit(unit, out gainOffset))
                return;
            // Min and max in the chosen unit are mapped to 0–1 positions. For example, if they
            // normalise to 0.2 and 0.7, the visible area starts at 0.2 with height 0.5, and the
            // time range is kept.
            double bottom = gainOffset.Normalise(min);
            DataRect visible = axis.Plotter.Visible;
            axis.Plotter.Visible = new DataRect(visible.XMin, bottom, visible.Width, gainOffset.Normalise(max) - bottom);
            Modified = true;
        }

        /// <summary>
        /// After readings were added: a scrolling graph moves its time range on to the last reading.
        /// </summary>
        public void UpdateTicks(DataGraphProvider provider)
        {
            // Only a scrolling graph that has readings moves. The window keeps its width and is
            // shifted forward so its right edge sits on the last reading.
            var times = provider.View.Time;
            if (IsHorizontalAutoscrolling && times.Count > 0)
            {
                DataRect visible = _chart.Visible;
                long last = times[times.Count - 1].ToUniversalTime().Ticks;
                // A last reading already inside the window leaves it as it is. For example, with
                // width 100 and XMax 1000, a last reading at 1050 gives XMin 950.
                if (last > visible.XMax)
                    _chart.Visible = new DataRect(last - visible.Width, visible.YMin, visible.Width, visible.Height);
            }
            // The horizontal axis is redrawn in every case, whether the graph scrolls or not.
            _chart.HorizontalAxis.ForceUpdate();
        }

        /// <summary>
        /// Shows every reading of every series on the 0–1 scale, with a margin.
        /// </summary>
        private void ZoomToAll()
        {
            // Only the first and last time of each series are used, so the span covers all
            // readings when each series is in time order.
            var times = Children.Where(v => v.Time.Count > 0).SelectMany(v => new[] { v.Time[0], v.Time[v.Time.Count - 1] }).ToList();
            // With no readings at all, the visible area is left unchanged.
            if (times.Count == 0)
                return;
            long first = times.Min().ToUniversalTime().Ticks;
            long last = times.Max().ToUniversalTime().Ticks;
            // The vertical extent is the whole 0–1 normalised scale.
            var box = new System.Windows.Rect(first, 0, last - first, 1);
            _chart.Visible = box.Zoom(box.GetCenter(), 1.1);
        }

        private void RebuildAxes()
        {
            // Axes are rebuilt from nothing, grouping providers by the base of their current unit
            // in provider order.
            _axes.Clear();
            foreach (var provider in _providers)
            {
                // Matching is on the base unit's Base, while DisplayUnit follows the axis's first
                // provider, so the first series of a family decides how that axis is shown.
                var axis = _axes.FirstOrDefault(a => a.BaseUnit.Base == provider.View.Unit.Base);
                if (axis == null)
                {
                    // Every axis uses the shared chart as its plotter.
                    axis = new AxisInfo(_chart, provider.View.ViewBaseUnit);
                    _axes.Add(axis);
                }
                axis.Providers.Add(provider);
            }
        }

        private void Normaliser_Changed(object sender, GraphRangeChangedEventArgs e)
        {
            // Only series whose unit shares the changed unit's base are refreshed, while every
            // value line is refreshed whatever its family.
            foreach (var provider in _providers.Where(p => p.View.Unit.Base == e.Unit.Base))
                provider.Refresh();
            foreach (var line in _valueLines)
                line.Refresh();
        }

        #endregion

        #region Series

        protected override void ViewStateAdded(IList<ViewStateBase> addedViews)
        {
            // Each added series gets a new provider, and the providers handler then regroups the
            // axes.
            foreach (var view in addedViews)
                _providers.Add(new DataGraphProvider(this, view));
        }

        protected override void ViewStateRemoved(IList<ViewStateBase> removedViews)
        {
            // The matching providers are copied to a list, because removing from _providers while
            // its query is still being enumerated would break the loop. Each provider is detached
            // before it leaves the collection.
            foreach (var provider in _providers.Where(p => removedViews.Contains(p.View)).ToList())
            {
                provider.Detach();
                _providers.Remove(provider);
            }
        }

        protected override void OnViewPropertyChanged(ViewStateBase view, PropertyChangedEventArgs args)
        {
            base.OnViewPropertyChanged(view, args);
            // A unit change can move a series to another family, so the axes are regrouped.
            if (args.PropertyName == "Unit")
                RebuildAxes();
        }

        private void Providers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The PropertyChanged subscriptions follow the added and removed providers, and the
            // axes are then regrouped for any change.
            if (e.NewItems != null)
                foreach (DataGraphProvider provider in e.NewItems)
                    provider.PropertyChanged += Provider_PropertyChanged;
            if (e.OldItems != null)
                foreach (DataGraphProvider provider in e.OldItems)
                    provider.PropertyChanged -= Provider_PropertyChanged;
            RebuildAxes();
        }

        private void Provider_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a provider becoming modified is passed on. A provider whose flag clears leaves
            // the graph's flag as it is.
            if (e.PropertyName == "Modified" && ((DataGraphProvider)sender).Modified)
                Modified = true;
        }

        #endregion

        #region Lines and annotations

        private void ValueLines_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Removed lines are detached before new ones attach, so a Replace detaches the old
            // line first.
            if (e.OldItems != null)
                foreach (ValueLine line in e.OldItems)
                    line.OnReportDetached(this);
            if (e.NewItems != null)
                foreach (ValueLine line in e.NewItems)
                    line.OnReportAttached(this);
            Modified = true;
        }

        private void TimeMarkers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (TimeMarkerCollection collection in e.OldItems)
                {
                    // The removed collection is unsubscribed before its marker lines are dropped,
                    // so later changes to it no longer reach this graph.
                    collection.Markers.CollectionChanged -= Markers_CollectionChanged;
                    foreach (var marker in collection.Markers)
                        RemoveMarker(marker);
                }
            if (e.NewItems != null)
                foreach (TimeMarkerCollection collection in e.NewItems)
                    AddMarkers(collection);
        }

        private void AddMarkers(TimeMarkerCollection collection)
        {
            // Subscribing before walking the existing markers means every marker, present now or
            // added later, gets a line.
            collection.Markers.CollectionChanged += Markers_CollectionChanged;
            foreach (var marker in collection.Markers)
                AddMarker(marker);
        }

        private void Markers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (TimeMarker marker in e.OldItems)
                    RemoveMarker(marker);
            if (e.NewItems != null)
                foreach (TimeMarker marker in e.NewItems)
                    AddMarker(marker);
        }

        private void AddMarker(TimeMarker marker)
        {
            var line = new TimeMarkerLine(marker);
            _markerLines[marker] = line;
            line.OnReportAttached(this);
        }

        private void RemoveMarker(TimeMarker marker)
        {
            TimeMarkerLine line;
            // A marker with no recorded line is ignored, so a repeated removal does nothing.
            if (!_markerLines.TryGetValue(marker, out line))
                return;
            line.OnReportDetached(this);
            _markerLines.Remove(marker);
        }

        private void Annotations_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (GraphAnnotation annotation in e.OldItems)
                {
                    Annotation visual;
                    // Annotations with no recorded visual are skipped.
                    if (_annotationVisuals.TryGetValue(annotation, out visual))
                    {
                        _chart.Children.Remove(visual);
                        _annotationVisuals.Remove(annotation);
                    }
                }
            if (e.NewItems != null)
                foreach (GraphAnnotation annotation in e.NewItems)
                {
                    // Each new annotation gets its own visual, which is added to the chart and
                    // recorded so its removal can take it off again.
                    var visual = new Annotation(new GraphAnnotationViewModel(this, annotation));
                    _annotationVisuals[annotation] = visual;
                    _chart.Children.Add(visual);
                }
            Modified = true;
        }

        #endregion

        /// <summary>
        /// Writes the flags and copies of the providers, lines and annotations under the keys that
        /// the serialization constructor reads back.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("IsVerticalLocked", _isVerticalLocked);
            info.AddValue("IsHorizontalAutoscrolling", _isHorizontalAutoscrolling);
            // Providers are saved so that loading can reuse each series' provider instead of
            // creating a new one.
            info.AddValue("Providers", _providers.ToArray());
            info.AddValue("ValueLines", _valueLines.ToArray());
            info.AddValue("Annotations", _annotations.ToArray());
        }
    }
}
