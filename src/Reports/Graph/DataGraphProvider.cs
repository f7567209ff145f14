/*
 * Draws one dataset view on a shared chart plotter as line graphs, single-point markers and
 * annotation shapes, and keeps them in step with the view state. Readings pass through a
 * normalised view, which applies gain and offset, into data sources. A split-dataset source covers
 * each run between NoSensor readings. A step source is used for state channels and a spike source
 * for event channels. Construction or deserialisation first calls SetDefaults. FinaliseInit then
 * runs once a parent graph is known: it builds the normalised view, sources, markers and
 * annotation view models, and wires the change handlers. Selection converts between an absolute
 * reading index and an index inside one segment, and the Modified flag tracks unsaved changes for
 * serialisation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Microsoft.Research.DynamicDataDisplay;
using Microsoft.Research.DynamicDataDisplay.DataSources;
using Microsoft.Research.DynamicDataDisplay.PointMarkers;
using static VelleNix.Device;
using VelleNix.Units;
using VelleNix.Channels;
using System.Runtime.Serialization;
using System.Diagnostics;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using System.Windows;
using System.Collections.Specialized;
using System.Windows.Media;
using Microsoft.Research.DynamicDataDisplay.Charts;
using System.ComponentModel;
using Microsoft.Research.DynamicDataDisplay.Charts.Shapes;
using Microsoft.Research.DynamicDataDisplay.Charts.Navigation;
using System.Windows.Controls;
using MTCommon;
using ActiproSoftware.Windows.Themes;

namespace LORRIRIA.Reports.Graph
{
    [Serializable]
    [DebuggerDisplay("DGP: {View.Title}")]
    public partial class DataGraphProvider : NotifyPropertyChangedBase, ISerializable, IReportModifications
    {
        #region Events

        #region GraphSelectionChanged

        /// <summary>
        /// Raised from the SelectedIndex setter with the new absolute reading index.
        /// </summary>
        public event EventHandler<GraphSelectionChangedEventArgs> GraphSelectionChanged;
        #endregion

        #endregion

        #region Fields

        /// <summary>
        /// Data sources, one per plotted segment. Each gets its line graph in the same order as it
        /// is added.
        /// </summary>
        private readonly List<DatasetDataSource> _childSets = new List<DatasetDataSource>();
        /// <summary>
        /// Line graphs in the order they were added. IndexRelativeToAbsolute and
        /// IndexAbsoluteToRelative sum segment lengths in exactly this order.
        /// </summary>
        private readonly List<LineGraph> _graphs = new List<LineGraph>();
        /// <summary>
        /// Circle markers, created only for sources with at most one point. Each is matched back to
        /// its source through DataSource.
        /// </summary>
        private readonly List<ElementMarkerPointsGraph> _markers = new List<ElementMarkerPointsGraph>();
        /// <summary>
        /// Chart shapes for every annotation view model in all three collections. Each is found
        /// again by its DataContext when it is removed.
        /// </summary>
        private readonly List<Annotation> _visualAnnotations = new List<Annotation>();

        private MTGraph _parentGraph;
        private ChartPlotter _plotter;
        private GraphDatasetNormaliser _normaliser;

        //Annotations detached from view while being edited
        private DGPAnnotation[] _detachedAnnotations;
        private DGPAnnotation[] _detachedDatasetAnnotations;

        /// <summary>
        /// Readings after gain/offset normalisation. Every data source reads from it, and its
        /// CollectionChanged drives the incremental updates.
        /// </summary>
        private DatasetNormalisedView _normalisedReadings;

        private ObservableCollection<DGPAnnotationViewModel> _viewAnnotations;
        private ObservableCollection<DGPAnnotationViewModel> _datasetAnnotations;
        private ObservableCollection<DGPAnnotationViewModel> _coolingFlags;

        private bool _visible = true;
        private int _selectedIndex;
        private LineGraph _SelectedGraph;

        private SolidColorBrush _lineBrush;
        private Pen _linePen;

        /// <summary>
        /// Lower bound enforced by the LineThickness setter; MAX_LINE_THICKNESS below is the upper
        /// one.
        /// </summary>
        private const double MIN_LINE_THICKNESS = 0.5;
        private const double MAX_LINE_THICKNESS = 20;

        /// <summary>
        /// Set by the first FinaliseInit call, so the plot is built at most once per provider.
        /// </summary>
        private bool _finalised;

        #endregion

        #region Ctor

        /// <summary>
        /// Sets brush, pen and view first, then builds the plot on the given parent straight away.
        /// </summary>
        public DataGraphProvider(MTGraph parent, ViewStateBase view)
        {
            SetDefaults(view);
            FinaliseInit(parent);
        }

        /// <summary>
        /// The view is fetched first, through the destination held in the streaming context.
        /// Entries are then read by name, so any missing entry keeps its SetDefaults value. Saved
        /// annotation wrappers are only held here; they are paired with the live annotations when
        /// FinaliseInit runs.
        /// </summary>
        public DataGraphProvider(SerializationInfo info, StreamingContext context)
        {
            SetDefaults(DSGetViewHelper(info, context));
            VelleNix.DebugOut.WriteLine("IO", String.Format("Deserializing DataGraphProvider"));
            foreach (SerializationEntry entry in info)
            {
                switch (entry.Name)
                {
                    case "lineColor":
                        // Colour is stored as a packed RGBA integer.
                        this.LineColor = ColorHelper.FromRgba32(info.GetInt32("lineColor"));
                        break;
                    case "lineThickness":
                        // Passes through the setter, so a saved value outside 0.5–20 is clamped.
                        this.LineThickness = info.GetDouble("lineThickness");
                        break;
                    case "annotations":
                        _detachedAnnotations = (DGPAnnotation[])info.GetValue("annotations", typeof(DGPAnnotation[]));
                        break;
                    case "datasetAnnotations":
                        _detachedDatasetAnnotations = (DGPAnnotation[])info.GetValue("datasetAnnotations", typeof(DGPAnnotation[]));
                        break;
                    case "coolingFlags":
                        _detachedCoolingFlagsAnnotations = (DGPAnnotation[])info.GetValue("coolingFlags", typeof(DGPAnnotation[]));
                        break;

                }
            }
            // Setting colour and thickness above raised Modified, so freshly loaded state is
            // marked clean again.
            Modified = false;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Assigning a different parent calls FinaliseInit. That call does nothing once _finalised
        /// is set, so only the first parent to reach it builds the plot.
        /// </summary>
        internal MTGraph ParentGraph
        {
            get { return _parentGraph; }
            set
            {
                if (_parentGraph != value)
                    FinaliseInit(value);
            }
        }

        #region Plotter

        internal ChartPlotter Plotter
        {
            get { return _plotter; }

            // Moving to another plotter takes every owned line graph, marker and annotation shape
            // off the old plotter and adds them to the new one. A null on either side skips that
            // half.
            set
            {
                if (_plotter == value)
                    return;

                if (_plotter != null)
                {
                    foreach (var graph in _graphs)
                        _plotter.Children.Remove(graph);

                    foreach (var graph in _markers)
                        _plotter.Children.Remove(graph);

                    foreach (var annotation in _visualAnnotations)
                        _plotter.Children.Remove(annotation);
                }

                _plotter = value;

                if (_plotter != null)
                {
                    _plotter.Children.AddMany(_graphs);
                    _plotter.Children.AddMany(_markers);
                    _plotter.Children.AddMany(_visualAnnotations);
                }
            }
        }

        #endregion

        #region NormalisedReadings

        private DatasetNormalisedView NormalisedReadings
        {
            get { return _normalisedReadings; }
            set { _normalisedReadings = value; }
        }
        #endregion

        #region Annotations

        /// <summary>
        /// Wrappers for the view state's own annotations, created with readOnly false when first
        /// built.
        /// </summary>
        public ObservableCollection<DGPAnnotationViewModel> Annotations
        {
            get { return _viewAnnotations; }
            private set { _viewAnnotations = value; }
        }

        /// <summary>
        /// Wrappers for the dataset's annotations; only filled when the view is a DatasetViewState.
        /// </summary>
        public ObservableCollection<DGPAnnotationViewModel> DatasetAnnotations
        {
            get { return _datasetAnnotations; }
            private set { _datasetAnnotations = value; }
        }

        /// <summary>
        /// Wrappers for the dataset's cooling flags, created read-only and sticky.
        /// </summary>
        public ObservableCollection<DGPAnnotationViewModel> CoolingFlags
        {
            get { return _coolingFlags; }
            private set { _coolingFlags = value; }
        }

        /// <summary>
        /// Saved cooling-flag wrappers, kept until BuildCoolingFlagAnnotations pairs them with the
        /// live flags.
        /// </summary>
        private DGPAnnotation[] _detachedCoolingFlagsAnnotations;

        #endregion

        #region SelectedIndex

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (_selectedIndex == value)
                    return;

                // _selectedIndex is assigned before the view. If the view's change notification
                // re-enters this setter through View_PropertyChanged, the equality check above
                // returns at once.
                View.SelectedIndex = _selectedIndex = value;
                OnGraphSelectionChanged(SelectedIndex);

                LineGraph graph;
                // With at least one graph, -1 comes back unchanged from the first graph, because
                // any index below that graph's length is returned as is. The cursor is therefore
                // left alone. An index past every segment throws ArgumentException.
                int relativeIndex = IndexAbsoluteToRelative(_selectedIndex, out graph);
                if (relativeIndex > -1)
                    this.ParentGraph.Chart.MouseCursor.Select(relativeIndex, graph);
            }
        }
        #endregion

        #region SelectedGraph

        public LineGraph SelectedGraph
        {
            get { return _SelectedGraph; }
            set
            {
                if (value == _SelectedGraph)
                    return;

                _SelectedGraph = value;

                OnPropertyChanged("SelectedGraph");
            }
        }

        #endregion


        public bool Visible
        {
            get 
            {
                return _visible; 
            }
            set
            {
                if (_visible == value)
                    return;

                // Pushed to the view as well. An echo back through View_PropertyChanged finds the
                // same value and returns.
                View.Visible = _visible = value;

                // Hidden rather than Collapsed, so the elements keep their place in WPF layout.
                Visibility visibility = (_visible) ? Visibility.Visible : Visibility.Hidden;

                foreach (var graph in _graphs)
                    graph.Visibility = visibility;

                foreach (var graph in _markers)
                    graph.Visibility = visibility;

                foreach (var anot in _visualAnnotations)
                    anot.Visibility = visibility;

                OnPropertyChanged("Visible");

                Modified = true;
            }
        }

        /// <summary>
        /// The colour lives on the shared brush, which the pen and every marker use. Changing it
        /// recolours them all without rebuilding any graph.
        /// </summary>
        public Color LineColor
        {
            get
            {
                return LineBrush.Color;
            }
            set
            {
                if (LineBrush.Color != value)
                {
                    LineBrush.Color = value;

                    OnPropertyChanged("LineColor");

                    Modified = true;
                }
            }
        }

        public SolidColorBrush LineBrush
        {
            get { return _lineBrush; }
            private set { _lineBrush = value; }
        }

        public Pen LinePen
        {
            get { return _linePen; }
            private set { _linePen = value; }
        }

        public double LineThickness
        {
            get
            {
                return LinePen.Thickness;
            }
            set
            {
                // Out-of-range values are clamped by calling the setter again with the bound: 25
                // becomes 20 and 0.2 becomes 0.5. Only the in-range branch touches the pen,
                // markers and Modified.
                if (value > MAX_LINE_THICKNESS)
                    LineThickness = MAX_LINE_THICKNESS;
                else if (value < MIN_LINE_THICKNESS)
                    LineThickness = MIN_LINE_THICKNESS;
                else if (LineThickness != value)
                {
                    LinePen.Thickness = value;

                    foreach (var graph in _markers)
                    {
                        (graph.Marker as CircleElementPointMarker).Size = Math.Ceiling(this.LineThickness) * 2;
                        graph.InvalidateVisual();
                    }

                    OnPropertyChanged("LineThickness");

                    Modified = true;
                }
            }
        }

        public Rect ZoomBox
        {
            get
            {
                double minimumY = View.Range.Minimum;
                double maximumY = View.Range.Maximum;

                // X runs from the first reading's time, in ticks, to the time at the last value's
                // index. Y runs over the view's range.
                return new Rect(
                    View.Time[0].Ticks,
                    minimumY,
                    View.Time[View.Values.Count - 1].Ticks - View.Time[0].Ticks,
                    maximumY - minimumY
                );
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Tells every source its data changed so the chart re-reads points. It also forces the
        /// first numeric axis found, of either orientation, to redraw.
        /// </summary>
        public void Refresh()
        {
            foreach (DatasetDataSource ds in _childSets)
                ds.Refresh();

            if (Plotter != null)
            {
                var axis = Plotter.Children.OfType<NumericAxis>().FirstOrDefault();
                if (axis != null)
                    axis.ForceUpdate();
            }
        }

        /// <summary>
        /// Maps a plotted, normalised Y value back to the view's units through the current gain and
        /// offset.
        /// </summary>
        public double Denormalise(double value)
        {
            return NormalisedReadings.GainOffset.Denormalise(value);
        }

        public void ZoomToValues()
        {
            // Shows the whole dataset, scaled by a factor of 1.1 about its centre.
            Plotter.Viewport.Visible = ZoomBox.Zoom(ZoomBox.GetCenter(), 1.1);
        }

        public void ZoomToTime()
        {
            // Keeps the time span of ZoomBox but sets the vertical extent to 0..1 before applying
            // the same 1.1 zoom.
            Rect r = ZoomBox;
            r.Height = 1;
            r.Y = 0;

            Plotter.Viewport.Visible = r.Zoom(r.GetCenter(), 1.1);
        }

        #region Detach
        /// <summary>
        /// Takes back out everything this provider put on the plotter and into its collections,
        /// then unhooks the view's handlers. The annotation loops walk ToArray snapshots because
        /// RemoveAnnotation edits the collections being looped over.
        /// </summary>
        public void Detach()
        {
            ClearSources();

            //remove all annotations
            foreach (DGPAnnotationViewModel viewModel in Annotations.ToArray())
                RemoveAnnotation(Annotations, viewModel.DGPAnnotation.VSAnnotation.Index);
            foreach (DGPAnnotationViewModel viewModel in DatasetAnnotations.ToArray())
                RemoveAnnotation(DatasetAnnotations, viewModel.DGPAnnotation.VSAnnotation.Index);
            foreach (DGPAnnotationViewModel viewModel in CoolingFlags.ToArray())
                RemoveAnnotation(CoolingFlags, viewModel.DGPAnnotation.VSAnnotation.Index);

            // Disposes the normalised view created in FinaliseInit.
            NormalisedReadings.Dispose();

            View.Annotations.CollectionChanged -= new NotifyCollectionChangedEventHandler(DataGraphProvider_CollectionChanged);
            View.PropertyChanged -= new PropertyChangedEventHandler(View_PropertyChanged);

            // The dataset-only collections were subscribed only when the view is a
            // DatasetViewState, so they are only unsubscribed in that case.
            DatasetViewState datasetView = View as DatasetViewState;

            if (datasetView != null)
            {
                datasetView.DatasetAnnotations.CollectionChanged -= new NotifyCollectionChangedEventHandler(view_DatasetAnnotationsChanged);
                datasetView.CoolingFlags.CollectionChanged -= new NotifyCollectionChangedEventHandler(CoolingFlags_CollectionChanged);
            }
        }
        #endregion

        #region Init, serialisation

        /// <summary>
        /// Runs after deserialisation. It finalises only when a parent graph has already been set;
        /// otherwise finalising waits for the ParentGraph setter.
        /// </summary>
        [OnDeserialized]
        private void FinaliseInit(StreamingContext context)
        {
            if (_parentGraph != null)
                FinaliseInit(_parentGraph);
        }

        private void SetDefaults(ViewStateBase view)
        {
            // Brush and pen must exist first because LineColor and LineThickness read and write
            // through them. A null view, which happens when the deserialisation lookup fails,
            // leaves View unset and subscribes nothing.
            LineBrush = new SolidColorBrush(Colors.Black);
            LinePen = new Pen(LineBrush, 1.0);
            // The user-setting thickness goes through the setter and is clamped to 0.5–20.
            LineThickness = LORRIRIA.Properties.Settings.Default.LineThickness;
            if (view == null) return;
            View = view;
            View.PropertyChanged += new PropertyChangedEventHandler(View_PropertyChanged);
            // Copies the view's visibility through the setter, which hides every element when the
            // view is not visible.
            Visible = View.Visible;
        }

        /// <summary>
        /// Order matters. The plotter and normaliser must be set before the normalised view is
        /// created, the normalised view before the sources, and the sources before lines and
        /// markers. The annotation collections must exist before the Build methods fill them.
        /// </summary>
        private void FinaliseInit(MTGraph parent)
        {
            if (_finalised) return;
            _finalised = true;

            _parentGraph = parent;

            Plotter = parent.Chart;                
            _normaliser = parent.Normaliser;

            NormalisedReadings = new DatasetNormalisedView(View, _normaliser);
            NormalisedReadings.CollectionChanged += new NotifyCollectionChangedEventHandler(_normalisedReadings_CollectionChanged);

            CreateSources();
            CreateMarkers();

            CoolingFlags = new ObservableCollection<DGPAnnotationViewModel>();
            Annotations = new ObservableCollection<DGPAnnotationViewModel>();
            DatasetAnnotations = new ObservableCollection<DGPAnnotationViewModel>();
            BuildAnnotations();
            BuildCoolingFlagAnnotations();

            // The work above raised Modified, so a newly built plot starts clean.
            this.Modified = false;
        }

        /// <summary>
        /// Adds a line graph for every source. A source with at most one point also gets a filled
        /// circle in the line colour, so a lone reading still appears.
        /// </summary>
        private void CreateMarkers()
        {
            foreach (DatasetDataSource ds in _childSets)
            {
                AddLineGraph(ds);

                if (ds.Length > 1)
                    continue;

                var graph = new ElementMarkerPointsGraph();
                graph.DataSource = ds;
                graph.Marker = new CircleElementPointMarker
                                    {
                                        Brush = LineBrush,
                                        Fill = LineBrush,
                                        Size = Math.Ceiling(this.LineThickness) * 2
                                    };
                _markers.Add(graph);

                Plotter.Children.Add(graph);
                // New markers follow the current visibility.
                graph.Visibility = (Visible) ? Visibility.Visible : Visibility.Hidden;
            }
        }

        #endregion

        #region Source management

        /// <summary>
        /// Adds the line through the DynamicDataDisplay extension using the shared pen, and listens
        /// for cursor picks on it. New graphs follow the current visibility.
        /// </summary>
        private void AddLineGraph(DatasetDataSource source)
        {
            var graph = Microsoft.Research.DynamicDataDisplay.Plotter2DExtensions.AddLineGraph(Plotter, source, LinePen);

            graph.CursorSelectionChanged += new CursorCoordinateGraph.CursorSelectionChangedEvent(this.CursorSelectionChanged);

            _graphs.Add(graph);

            graph.Visibility = (Visible) ? Visibility.Visible : Visibility.Hidden;
        }

        private void RemoveLineGraph(LineGraph graph)
        {
            // Unsubscribes first, so a removed graph no longer drives selection.
            graph.CursorSelectionChanged -= new CursorCoordinateGraph.CursorSelectionChangedEvent(this.CursorSelectionChanged);
            
            Plotter.Children.Remove(graph);

            _graphs.Remove(graph);
        }

        /// <summary>
        /// Markers are found among the plotter's children by their source. Line graphs are removed
        /// through a snapshot, because RemoveLineGraph edits _graphs.
        /// </summary>
        private void ClearSources()
        {
            foreach (DatasetDataSource ds in _childSets)
            {
                var graph = Plotter.Children.OfType<ElementMarkerPointsGraph>().FirstOrDefault(a => a.DataSource == ds);
                if (graph == null)
                    continue;

                Plotter.Children.Remove(graph);
                _markers.Remove(graph);
            }

            foreach (LineGraph graph in _graphs.ToArray())
                RemoveLineGraph(graph);
            _graphs.Clear();

            _childSets.Clear();
        }

        /// <summary>
        /// Chooses the source layout from the channel type. The check is on the exact runtime type,
        /// so a type derived from either channel class takes the split-segment path.
        /// </summary>
        private void CreateSources()
        {
            DatasetViewState dvs = View as DatasetViewState;
            if (dvs != null)
            {
                if (dvs.Channel.GetType() == typeof(EventChannel))
                {
                    // Event spikes rise from the normalised position of zero in the view's unit.
                    _childSets.Add(new EventDataSource(NormalisedReadings, View.Time, NormalisedReadings.GainOffset.Normalise(State.Instance.Convert(0, View.Unit))));
                    return;
                }
                else if (dvs.Channel.GetType() == typeof(StateChannel))
                {
                    _childSets.Add(new DigitalDataSource(NormalisedReadings, View.Time));
                    return;
                }
            }

            /* Iterate through values and create data sources for
             * each unbroken sequence of data
             * */
            int start = 0;

            // Each NoSensor reading closes the current segment at the reading before it and starts
            // the next segment at itself. For example, six readings with NoSensor at index 3 give
            // a closed segment 0..2 and a last segment starting at 3.
            for (int i = 0; i < View.Values.Count; ++i)
            {
                if (View.Status[i] == ReadingStatus.NoSensor)
                {
                    this._childSets.Add(new SplitDatasetDataSource(NormalisedReadings, View.Time, start, i - 1));
                    start = i;
                }
            }

            // The last segment is given only a start point; with no NoSensor reading it starts at
            // 0.
            if (this._childSets.Count == 0)
                this._childSets.Add(new SplitDatasetDataSource(NormalisedReadings, View.Time, 0));
            else
                this._childSets.Add(new SplitDatasetDataSource(NormalisedReadings, View.Time, start));
        }

        /// <summary>
        /// Rebuilds every source, line and marker from scratch; annotations are left untouched.
        /// </summary>
        private void RefreshSources()
        {
            ClearSources();
            CreateSources();
            CreateMarkers();
        }
        #endregion

        #region Helpers
        private static ViewStateBase DSGetViewHelper(SerializationInfo info, StreamingContext context)
        {
            // Looks up the view state by its saved id through the destination carried in the
            // streaming context. Any failure, such as a missing entry or a context that is not a
            // destination, yields null.
            ISerializerDestination destination = context.Context as ISerializerDestination;

            try
            {
                return destination.FetchDSVS(info.GetInt64("view"));
            }
            catch
            {
                return null;
            }
        }

        internal void UpdateGainOffset()
        {
            NormalisedReadings.UpdateGainOffset();

        }

        /// <summary>
        /// Mirrors view changes onto this provider; property names not listed below are ignored.
        /// </summary>
        private void View_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "SelectedIndex":
                    SelectedIndex = View.SelectedIndex;
                    break;

                case "Visible":
                    Visible = View.Visible;
                    break;

                // Re-normalises the readings, redraws only a non-horizontal axis, and announces a
                // new Title.
                case "Gain":
                    NormalisedReadings.UpdateGainOffset();
                    if (Plotter != null)
                    {
                        var axis = Plotter.Children.OfType<NumericAxis>().Where(a => !(a is HorizontalAxis)).FirstOrDefault();
                        if (axis != null)
                            axis.ForceUpdate();
                    }
                    OnPropertyChanged("Title");
                    break;

                // A range change rebuilds all sources.
                case "Range":
                    RefreshSources();
                    break;
            }
        }

        /// <summary>
        /// Keeps the sources in step with appended readings, or rebuilds everything on Reset.
        /// Refresh runs afterwards for every action, including those not handled here.
        /// </summary>
        private void _normalisedReadings_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            int count;

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // The new normalised values are the last NewItems.Count entries. Event and
                    // digital sources append expanded vertices for just those values.
                    foreach (EventDataSource event_channel_ds in _childSets.OfType<EventDataSource>())
                        event_channel_ds.AddPoints(NormalisedReadings.Skip(NormalisedReadings.Count - e.NewItems.Count));
                    foreach (DigitalDataSource digital_channel_ds in _childSets.OfType<DigitalDataSource>())
                        digital_channel_ds.AddPoints(NormalisedReadings.Skip(NormalisedReadings.Count - e.NewItems.Count));

                    // Only a trailing split segment can grow. For event or digital layouts the
                    // cast yields null, so the scan below is skipped.
                    SplitDatasetDataSource toSplit = _childSets.LastOrDefault() as SplitDatasetDataSource;
                    LineGraph selectedGraph = null;

                    count = NormalisedReadings.Count - e.NewItems.Count;
                    // Scans only the newly added readings. Each NoSensor reading replaces the
                    // trailing segment, its last line graph and any marker with two segments: a
                    // closed one ending just before the gap and a new one starting at the gap. For
                    // example, a trailing segment from 10 with new readings 20–22 and NoSensor at
                    // 21 becomes 10..20 and a segment from 21. The scan then continues with the
                    // new segment.
                    while (toSplit != null && count < NormalisedReadings.Count)
                    {
                        if (NormalisedReadings.UnitView.Status[count] == ReadingStatus.NoSensor)
                        {
                            _childSets.Remove(toSplit);
                            // A single-point marker of the replaced segment goes with it.
                            var oldMarker = _markers.FirstOrDefault(a => a.DataSource == toSplit);
                            if (oldMarker != null && _markers.Remove(oldMarker))
                                Plotter.Children.Remove(oldMarker);

                            // The last line graph is taken as the trailing segment's graph, since
                            // sources and graphs are appended in step.
                            selectedGraph = _graphs.LastOrDefault();
                            if(selectedGraph != null)
                                RemoveLineGraph(selectedGraph);

                            toSplit = new SplitDatasetDataSource(NormalisedReadings, NormalisedReadings.UnitView.Time, toSplit.StartPoint, count - 1);
                            _childSets.Add(toSplit);
                            AddLineGraph(toSplit);

                            toSplit = new SplitDatasetDataSource(NormalisedReadings, NormalisedReadings.UnitView.Time, count);
                            _childSets.Add(toSplit);
                            AddLineGraph(toSplit);
                        }
                        count++;
                    }

                    // A segment that now holds more than one point drops its single-point marker.
                    foreach (DatasetDataSource ds in _childSets)
                    {
                        if (ds.Length > 1)
                        {
                            var graph = _markers.FirstOrDefault(a => a.DataSource == ds);
                            if (graph == null)
                                continue;

                            Plotter.Children.Remove(graph);
                            _markers.Remove(graph);
                        }
                    }

                    // Lets the parent graph recompute ticks for the added data.
                    if (ParentGraph != null)
                        ParentGraph.UpdateTicks(this);
                    break;

                case NotifyCollectionChangedAction.Reset:
                    // Clears the cursor selection before rebuilding, because its indices refer to
                    // the old segments.
                    ParentGraph.Chart.MouseCursor.DeSelect();
                    RefreshSources();
                    break;
            }

            Refresh();
        }
        #endregion

        #region Annotations

        /// <summary>
        /// Wraps each view annotation in a view model and a chart shape. Saved wrappers are paired
        /// with live annotations by position. With three live annotations and two saved wrappers,
        /// the first two reuse saved wrappers re-pointed at the live annotation, and the third gets
        /// a new non-sticky wrapper.
        /// </summary>
        private void BuildAnnotations()
        {
            int i = 0;

            foreach (var kvp in View.Annotations)
            {
                if (_detachedAnnotations == null || _detachedAnnotations.Length <= i)
                    AddAnnotation(Annotations, kvp.Value, false, false);
                else
                {
                    var wrapper = _detachedAnnotations[i++];
                    wrapper.VSAnnotation = kvp.Value;
                    AddAnnotation(Annotations, wrapper, false);
                }
            }

            // Later additions, removals and resets of the view's annotations flow through
            // DataGraphProvider_CollectionChanged.
            View.Annotations.CollectionChanged += new NotifyCollectionChangedEventHandler(DataGraphProvider_CollectionChanged);

            DatasetViewState dsvs = View as DatasetViewState;

            if (dsvs != null)
            {
                i = 0;
                foreach (var kvp in dsvs.DatasetAnnotations)
                {
                    if (_detachedDatasetAnnotations == null || _detachedDatasetAnnotations.Length <= i)
                        AddAnnotation(DatasetAnnotations, kvp.Value, true, false);
                    else
                    {
                        var wrapper = _detachedDatasetAnnotations[i++];
                        wrapper.VSAnnotation = kvp.Value;
                        AddAnnotation(DatasetAnnotations, wrapper, true);
                    }
                }

                // Later changes to the dataset annotations go through
                // view_DatasetAnnotationsChanged, which adds them as read-only and sticky.
                dsvs.DatasetAnnotations.CollectionChanged += new NotifyCollectionChangedEventHandler(view_DatasetAnnotationsChanged);
            }
        }

        private void view_DatasetAnnotationsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.ManageAnnotationCollection(sender, e, DatasetAnnotations, true, true);
        }

        /// <summary>
        /// Subscribes to flag changes before building. Saved flag wrappers are paired by position
        /// as in BuildAnnotations, and any new wrappers are read-only and sticky.
        /// </summary>
        private void BuildCoolingFlagAnnotations()
        {
            DatasetViewState dvs = View as DatasetViewState;
            if (dvs == null)
                return;

            dvs.CoolingFlags.CollectionChanged += new NotifyCollectionChangedEventHandler(CoolingFlags_CollectionChanged);

            int idx = 0;
            foreach (var kvp in dvs.CoolingFlags)
            {
                if (_detachedCoolingFlagsAnnotations == null || _detachedCoolingFlagsAnnotations.Length <= idx)
                    AddAnnotation(CoolingFlags, kvp.Value, true, true);
                else
                {
                    var wrapper = _detachedCoolingFlagsAnnotations[idx++];
                    wrapper.VSAnnotation = kvp.Value;
                    AddAnnotation(CoolingFlags, wrapper, true);
                }
            }
        }

        private void DataGraphProvider_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.ManageAnnotationCollection(sender, e, Annotations, false, false);
        }

        private void CoolingFlags_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.ManageAnnotationCollection(sender, e, CoolingFlags, true, true);
        }

        /// <summary>
        /// Mirrors a change in one of the view's annotation dictionaries into the matching
        /// view-model collection. Items arrive as key/annotation pairs, and removal looks up by
        /// key, so each key has to equal its annotation's Index. Reset drops every view model and
        /// re-adds the sender dictionary's contents; unlike Add and Remove, it leaves Modified
        /// alone.
        /// </summary>
        private void ManageAnnotationCollection(object sender, NotifyCollectionChangedEventArgs e, ObservableCollection<DGPAnnotationViewModel> collection, bool readOnly, bool isSticky)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (KeyValuePair<int, VSAnnotation> kvp in e.NewItems)
                        this.AddAnnotation(collection, kvp.Value, readOnly, isSticky);
                    Modified = true;
                    break;

                case NotifyCollectionChangedAction.Remove:
                    foreach (KeyValuePair<int, VSAnnotation> kvp in e.OldItems)
                        RemoveAnnotation(collection, kvp.Key);
                    Modified = true;
                    break;

                case NotifyCollectionChangedAction.Reset:
                    // The sender is read back as the view's dictionary to rebuild from its current
                    // contents.
                    var annotations = sender as ObservableDictionary<int, VSAnnotation>;
                    foreach (DGPAnnotationViewModel viewModel in collection.ToArray())
                        RemoveAnnotation(collection, viewModel.DGPAnnotation.VSAnnotation.Index);

                    foreach (var kvp in annotations)
                        this.AddAnnotation(collection, kvp.Value, readOnly, isSticky);
                    break;
            }
        }

        /// <summary>
        /// Any edit to a live annotation or to its wrapper marks the report modified.
        /// </summary>
        private void Annotation_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Modified = true;
        }

        /// <summary>
        /// Creates a fresh wrapper for a live annotation and carries the sticky flag on it.
        /// </summary>
        private void AddAnnotation(ObservableCollection<DGPAnnotationViewModel> collection, VSAnnotation annotation, bool readOnly, bool isSticky)
        {
            DGPAnnotation wrapper = new DGPAnnotation(annotation);
            wrapper.IsSticky = isSticky;
            AddAnnotation(collection, wrapper, readOnly);
        }

        /// <summary>
        /// Both the live annotation and its wrapper notify Annotation_PropertyChanged, and
        /// RemoveAnnotation detaches both. The chart shape is built around the view model, themed,
        /// and has its font bound to a localised resource. It is placed on the plotter before the
        /// view model joins the collection.
        /// </summary>
        private void AddAnnotation(ObservableCollection<DGPAnnotationViewModel> collection, DGPAnnotation annotation, bool readOnly)
        {
            annotation.VSAnnotation.PropertyChanged += new PropertyChangedEventHandler(Annotation_PropertyChanged);
            annotation.PropertyChanged += new PropertyChangedEventHandler(Annotation_PropertyChanged);

            DGPAnnotationViewModel viewModel = new DGPAnnotationViewModel(this, annotation, annotation.VSAnnotation.Index, readOnly);
            Microsoft.Research.DynamicDataDisplay.Charts.Shapes.Annotation visualAnnotation = new Microsoft.Research.DynamicDataDisplay.Charts.Shapes.Annotation(viewModel);
            ThemeManager.SetTheme(visualAnnotation, ThemeName.DynamicBlue.ToString());
            _visualAnnotations.Add(visualAnnotation);
            LocalizationHelpers.BindLocalizedStringToObject(visualAnnotation, "ContentFontResourceKey", "CurrentGraphAnnotationFont");
            Plotter.Children.Add(visualAnnotation);

            collection.Add(viewModel);
        }

        private void RemoveAnnotation(ObservableCollection<DGPAnnotationViewModel> collection, int index)
        {
            // Looks up the view model by annotation Index and does nothing when none matches.
            DGPAnnotationViewModel toRemove = collection.FirstOrDefault(a => a.DGPAnnotation.VSAnnotation.Index == index);
            if (toRemove == null)
                return;

            toRemove.DGPAnnotation.VSAnnotation.PropertyChanged -= new PropertyChangedEventHandler(Annotation_PropertyChanged);
            toRemove.DGPAnnotation.PropertyChanged -= new PropertyChangedEventHandler(Annotation_PropertyChanged);
            collection.Remove(toRemove);
            // Finds the chart shape by DataContext with First, which throws if no shape matches.
            var visualAnnotation = _visualAnnotations.First(a => a.DataContext == toRemove);
            _visualAnnotations.Remove(visualAnnotation);
            Plotter.Children.Remove(visualAnnotation);
        }
        #endregion

        #region Graph Selection

        /// <summary>
        /// Turns an index inside one segment into an index over the whole dataset by adding the
        /// lengths of the graphs before it. For example, with lengths 5 and 3, index 2 in the
        /// second graph gives 7. It throws if the graph is not in _graphs.
        /// </summary>
        internal int IndexRelativeToAbsolute(int index, LineGraph graph)
        {
            int absoluteIndex = 0;

            foreach (LineGraph l in _graphs)
            {
                if (l == graph)
                    return (absoluteIndex + index);

                absoluteIndex += ((IPointDataSource<Point>)l.DataSource).Length;
            }
            throw new ArgumentException(ExceptionsRes.UnableToFindPoint);
        }

        /// <summary>
        /// Inverse of IndexRelativeToAbsolute: subtracts graph lengths until the index falls inside
        /// one graph. For example, 7 with lengths 5 and 3 gives index 2 in the second graph. An
        /// index at or beyond the total throws.
        /// </summary>
        internal int IndexAbsoluteToRelative(int index, out LineGraph graph)
        {
            foreach (LineGraph l in _graphs)
            {
                if (index < ((IPointDataSource<Point>)l.DataSource).Length)
                {
                    graph = l;
                    return index;
                }
                else
                    index -= ((IPointDataSource<Point>)l.DataSource).Length;
            }

            throw new ArgumentException();
        }
        private void CursorSelectionChanged(object sender, CursorCoordinateEventArgs e)
        {
            // Ignores picks from graphs this provider no longer holds.
            if (_graphs.Contains(sender as LineGraph))
            {
                // The SelectedIndex setter raises GraphSelectionChanged.
                SelectedIndex = IndexRelativeToAbsolute(e.Index, e.SelectedGraph);
            }
        }

        #endregion

        #region OnEvents

        protected void OnGraphSelectionChanged(int index)
        {
            // Copies the delegate to a local first, so an unsubscribe between the null check and
            // the call cannot clear it.
            var handler = GraphSelectionChanged;
            if (handler != null)
                handler(this, new GraphSelectionChangedEventArgs(index));
        }
        #endregion

        #endregion
        #region View

        private ViewStateBase _view;

        public ViewStateBase View
        {
            get { return _view; }
            private set { _view = value; }
        }
        #endregion

        #region Serialization

        /// <summary>
        /// In the Persistence state the parent's database key is written; in other contexts the
        /// parent is stored through the destination. The view is stored through the destination in
        /// both cases, so context.Context must be an ISerializerDestination. Annotation wrappers
        /// are written in collection order, which the Build methods rely on when pairing them back
        /// up.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            ISerializerDestination destination = context.Context as ISerializerDestination;

            if (context.State == StreamingContextStates.Persistence)
            {
                VelleNix.DebugOut.WriteLine("IO", String.Format("Serializing GraphProvider to database"));
                info.AddValue("graph", _parentGraph.DatabaseKey);
            }
            else
            {
                VelleNix.DebugOut.WriteLine("IO", String.Format("Serializing GraphProvider to memory"));
                info.AddValue("graph", destination.StoreObject(this.ParentGraph));
            }

            info.AddValue("view", destination.StoreObject(View));
            info.AddValue("lineColor", ColorHelper.ToRgba32(LineColor));
            info.AddValue("lineThickness", this.LineThickness);
            info.AddValue("annotations", this.Annotations.Select(a => a.DGPAnnotation).ToArray());
            info.AddValue("datasetAnnotations", this.DatasetAnnotations.Select(a => a.DGPAnnotation).ToArray());
            info.AddValue("coolingFlags", this.CoolingFlags.Select(a => a.DGPAnnotation).ToArray());

            // Saving clears the modified flag.
            this.Modified = false;
        }
        #endregion

        #region IReportModifications Members

        /// <summary>
        /// Raises change notification only when the flag actually flips.
        /// </summary>
        public bool Modified
        {
            get
            {
                return _modified;
            }
            set
            {
                if (value != _modified)
                {
                    _modified = value;
                    OnPropertyChanged("Modified");
                }
            }
        }

        private bool _modified;
        #endregion

        /// <summary>
        /// Adapts parallel value and time lists to the DynamicDataDisplay point source. X is the
        /// time converted to UTC, in ticks, and Y is the value at the same index.
        /// </summary>
        public class DatasetDataSource : IPointDataSource<Point>
        {
            #region Events

            private EventHandler _dataChanged;
            /// <summary>
            /// Explicit accessors combine handlers into _dataChanged, so RaiseDataChanged can
            /// invoke the whole chain.
            /// </summary>
            public event EventHandler DataChanged
            {
                add { _dataChanged = (EventHandler)Delegate.Combine(_dataChanged, value); }
                remove { _dataChanged = (EventHandler)Delegate.Remove(_dataChanged, value); }
            }

            protected void RaiseDataChanged()
            {
                if (_dataChanged != null)
                    _dataChanged(this, EventArgs.Empty);
            }
            #endregion

            #region Fields

            protected IList<DateTime> _times;
            protected IList<double> _values;
            #endregion

            #region Ctor

            public DatasetDataSource(IList<double> values, IList<DateTime> times)
            {
                _times = times;
                _values = values;
            }
            #endregion

            #region Methods

            public void Refresh()
            {
                RaiseDataChanged();
            }

            protected virtual Point GetPoint(int ReadingNumber)
            {
                var d = _times[ReadingNumber];
                d = d.ToUniversalTime();
                return new Point(d.Ticks, _values[ReadingNumber]);
            }

            public virtual IPointEnumerator GetEnumerator(DependencyObject context)
            {
                return new DatasetEnumerator(_values, _times);
            }

            public Point this[int index]
            {
                get
                {
                    return GetPoint(index);
                }
            }

            public virtual int Length
            {
                get { return _values.Count; }
            }

            #region DatasetEnumerator

            /// <summary>
            /// Walks the lists from index -1. The first MoveNext lands on 0, and the walk stops at
            /// the values count.
            /// </summary>
            public class DatasetEnumerator : IPointEnumerator
            {
                protected IList<DateTime> _times;
                protected IList<double> _values;
                protected int _index = -1;

                internal DatasetEnumerator(IList<double> values, IList<DateTime> times)
                {
                    _times = times;
                    _values = values;
                }

                #region IPointEnumerator Members

                public virtual void Reset()
                {
                    _index = -1;
                }

                public virtual bool MoveNext()
                {
                    _index++;

                    return _index < _values.Count;
                }

                public virtual void GetCurrent(ref Point p)
                {
                    DateTime d = _times[_index];
                    d = d.ToUniversalTime();
                    p.X = d.Ticks;
                    p.Y = _values[_index];
                }

                public void ApplyMappings(DependencyObject target)
                {
                }

                #endregion

                #region IDisposable Members

                /// <summary>
                /// Drops the list references, so the enumerator cannot read points afterwards.
                /// </summary>
                public void Dispose()
                {
                    _times = null;
                    _values = null;
                }

                #endregion
            }
            #endregion
            
            #endregion
        }

        #region Digital Channel Data Sources

        public partial class DigitalDataSource : DatasetDataSource
        {
            #region Ctor
            public DigitalDataSource(IList<double> values, IList<DateTime> times) : base(values, times)
            {
                //Intentionally overwriting base value in order to maintain extra indexes required
                _values = new List<double>();
                CreatePointVertices(values);
            }

            #endregion

            #region Methods
            public void AddPoints(IEnumerable<double> values)
            {
                CreatePointVertices(values);
            }

            /// <summary>
            /// Builds a step line: after the first value, each new value is preceded by a copy of
            /// the previous one. Values a, b, c become a, a, b, b, c, which is five vertices for
            /// three readings.
            /// </summary>
            private void CreatePointVertices(IEnumerable<double> values)
            {
                foreach (var value in values)
                {
                    // The first value has no predecessor, so it is added alone.
                    if (_values.Count > 0)
                        _values.Add(_values.Last());

                    _values.Add(value);
                }
            }

            public override IPointEnumerator GetEnumerator(DependencyObject context)
            {
                return new DigitalEnumerator(_values, _times);
            }

            protected override Point GetPoint(int ReadingNumber)
            {
                DateTime d = _times[ReadingNumber];
                d = d.ToUniversalTime();
                // Reading k sits at vertex 2k in the expanded list.
                return new Point(d.Ticks, _values[ReadingNumber * 2]);
            }

            /// <summary>
            /// Counts readings, not vertices.
            /// </summary>
            public override int Length
            {
                get { return _times.Count; }
            }

            #endregion

            #region DigitalEnumerator

            public partial class DigitalEnumerator : DatasetDataSource.DatasetEnumerator
            {
                /// <summary>
                /// Maps vertex i to a time so each value stays flat until the next reading and then
                /// jumps. For a, a, b, b, c with times t0..t2, vertex 0 sits at t0, vertices 1 and
                /// 2 at t1, and vertices 3 and 4 at t2.
                /// </summary>
                public override void GetCurrent(ref Point p)
                {
                    if (_index < 2)
                    {
                        DateTime d = _times[_index];
                        d = d.ToUniversalTime();
                        p.X = d.Ticks;
                    }
                    else
                    {
                        
                        DateTime e = _times[_index / 2 + _index % 2];
                        e = e.ToUniversalTime();
                        p.X = e.Ticks;
                    }
                        
                    p.Y = _values[_index];
                }
            }
            #endregion
        }

        #endregion

        #region Event Channel Data Sources

        public partial class EventDataSource : DatasetDataSource
        {
            #region Fields

            /// <summary>
            /// Baseline that each spike starts and ends on, in normalised units.
            /// </summary>
            private double _zero;

            #endregion

            #region Ctor
            public EventDataSource(IList<double> values, IList<DateTime> times, double zero) : base(values, times)
            {
                _zero = zero;

                //Intentionally overwriting base value in order to maintain extra indexes required
                _values = new List<double>();
                CreatePointVertices(values);
            }

            #endregion

            #region Methods
            public void AddPoints(IEnumerable<double> values)
            {
                CreatePointVertices(values);
            }

            /// <summary>
            /// Each reading becomes three vertices: baseline, value, baseline. With a zero of 0,
            /// the values 5 and 7 become 0, 5, 0, 0, 7, 0.
            /// </summary>
            private void CreatePointVertices(IEnumerable<double> values)
            {
                foreach (var value in values)
                {
                    _values.Add(_zero);
                    _values.Add(value);
                    _values.Add(_zero);
                }
            }

            public override IPointEnumerator GetEnumerator(DependencyObject context)
            {
                return new EventEnumerator(_values, _times);
            }

            protected override Point GetPoint(int ReadingNumber)
            {
                DateTime d = _times[ReadingNumber];
                d = d.ToUniversalTime();
                // The value vertex of reading k is the middle entry of its triple.
                return new Point(d.Ticks, _values[ReadingNumber * 3 + 1]);
            }

            public override int Length
            {
                get { return _times.Count; }
            }

            #endregion

            #region EventEnumerator

            public partial class EventEnumerator : DatasetDataSource.DatasetEnumerator
            {
                /// <summary>
                /// All three vertices of a triple share the reading's time, so each reading draws
                /// as a vertical spike from the baseline.
                /// </summary>
                public override void GetCurrent(ref Point p)
                {
                    DateTime d = _times[_index / 3];
                    d = d.ToUniversalTime();
                    p.X = d.Ticks;
                    p.Y = _values[_index];
                }
            }
            #endregion
        }
        #endregion

        #region Split Datasource

        public partial class SplitDatasetDataSource : DatasetDataSource
        {
            #region Ctor
            /// <summary>
            /// A window from startPoint to endPoint inclusive over the value and time lists passed
            /// in, which stay shared with the normalised view.
            /// </summary>
            public SplitDatasetDataSource(IList<double> values, IList<DateTime> times, int startPoint, int endPoint) : base(values, times)
            {
                _startPoint = startPoint;
                _endPoint = endPoint;
            }

            #endregion

            #region Properties

            #region StartPoint
            private int _startPoint = -1;

            public int StartPoint
            {
                get { return _startPoint; }
            }
            #endregion

            #region EndPoint
            private int _endPoint = -1;

            public int EndPoint
            {
                get { return _endPoint; }
            }
            #endregion

            #region ToEnd
            /// <summary>
            /// When true, the window runs to the current end of the lists; otherwise it stops at
            /// EndPoint.
            /// </summary>
            public bool ToEnd { get; private set; }
            #endregion

            #endregion
            #region Methods / Overrides

            /// <summary>
            /// Reading numbers are relative to StartPoint. Numbers past EndPoint throw unless the
            /// window is open-ended.
            /// </summary>
            protected override Point GetPoint(int ReadingNumber)
            {
                if (!this.ToEnd)
                {
                    if (ReadingNumber > _endPoint - _startPoint)
                        throw new IndexOutOfRangeException();
                }

                return base.GetPoint(ReadingNumber + _startPoint);
            }

            public override IPointEnumerator GetEnumerator(DependencyObject context)
            {
                // The enumerator walks the full shared lists starting at StartPoint, and stops at
                // EndPoint only for a closed window.
                if (this.ToEnd)
                    return new PointToEndDatasetEnumerator(this._values, this._times, this._startPoint);
                else
                    return new PointToPointDatasetEnumerator(_values, _times, _startPoint, _endPoint);
            }

            /// <summary>
            /// Fixes the end at the last reading present now, so later readings fall outside the
            /// window.
            /// </summary>
            public void FreezeEndPoint()
            {
                ToEnd = false;
                _endPoint = _times.Count - 1;
            }

            /// <summary>
            /// For example, start 10 and end 20 give 11, while an open window from 10 over 25 times
            /// gives 15.
            /// </summary>
            public override int Length
            {
                get
                {
                    if (this.ToEnd)
                    {
                        return (this._times.Count - this._startPoint);
                    }
                    else
                    {
                        return (_endPoint - _startPoint + 1);
                    }
                }
            }
            #endregion

            #region Enumerators

            /// <summary>
            /// Starts walking at StartPoint and leaves stopping to the base check against the
            /// values count.
            /// </summary>
            public class PointToEndDatasetEnumerator : DatasetDataSource.DatasetEnumerator
            {
                private int _startPoint = -1;

                internal PointToEndDatasetEnumerator(IList<double> values, IList<DateTime> times, int startPoint) : base(values, times)
                {
                    _startPoint = startPoint;
                    // Needed because the base constructor left _index at -1.
                    this.Reset();
                }

                #region Methods

                public override void Reset()
                {
                   // One before the start, so the first MoveNext lands on StartPoint.
                   _index = _startPoint - 1; 
                }

                #endregion
            }

            public class PointToPointDatasetEnumerator : PointToEndDatasetEnumerator
            {
                private int _endPoint = -1;

                internal PointToPointDatasetEnumerator(IList<double> values, IList<DateTime> times, int startPoint, int endPoint) : base(values, times, startPoint)
                {
                    _endPoint = endPoint;
                }

                /// <summary>
                /// Also stops once past EndPoint, so the walk covers StartPoint..EndPoint
                /// inclusive.
                /// </summary>
                public override bool MoveNext()
                {
                    if (base.MoveNext())
                        return (_index <= _endPoint);

                    return false;
                }
            }

            #endregion

        }
        #endregion
    }
}
