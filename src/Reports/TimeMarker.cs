/*
 * Holds the settings of a report's time markers and of the named groups they belong to, as
 * serializable objects that raise PropertyChanged. Every setter except Brush returns early when
 * the value is unchanged, so notifications are raised only for real changes. A
 * TimeMarkerCollection keeps its markers in an observable list that is made in its constructor and
 * is not reassigned in the code shown.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Media;
using LORRIRIA.Reports.Graph;
using MTCommon;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// A marked time of a report, drawn as a vertical line on its graph.
    /// </summary>
    [Serializable]
    public class TimeMarker : NotifyPropertyChangedBase
    {
        /// <summary>
        /// DateTime equality compares ticks only, so setting the same moment with a different Kind
        /// raises no change.
        /// </summary>
        private DateTime _time;
        private string _label = string.Empty;
        private GraphLineLabelPosition _labelPosition;
        private bool _allowDragging = true;
        private bool _displayLabel = true;
        private bool _displayTime;
        private double _thickness = 1;
        /// <summary>
        /// The colour packed as alpha, red, green and blue bytes, from high to low. The default
        /// unpacks to A 255 and R, G, B 0, which is opaque black.
        /// </summary>
        private uint _argb = 0xFF000000;
        private bool _isVisible = true;

        public DateTime Time
        {
            get { return _time; }
            set { if (_time == value) return; _time = value; OnPropertyChanged("Time"); }
        }

        public string Label
        {
            get { return _label; }
            set { if (_label == value) return; _label = value; OnPropertyChanged("Label"); }
        }

        public GraphLineLabelPosition LabelPosition
        {
            get { return _labelPosition; }
            set { if (_labelPosition == value) return; _labelPosition = value; OnPropertyChanged("LabelPosition"); }
        }

        public bool AllowDragging
        {
            get { return _allowDragging; }
            set { if (_allowDragging == value) return; _allowDragging = value; OnPropertyChanged("AllowDragging"); }
        }

        public bool DisplayLabel
        {
            get { return _displayLabel; }
            set { if (_displayLabel == value) return; _displayLabel = value; OnPropertyChanged("DisplayLabel"); }
        }

        public bool DisplayTime
        {
            get { return _displayTime; }
            set { if (_displayTime == value) return; _displayTime = value; OnPropertyChanged("DisplayTime"); }
        }

        public double Thickness
        {
            get { return _thickness; }
            set { if (_thickness == value) return; _thickness = value; OnPropertyChanged("Thickness"); }
        }

        public SolidColorBrush Brush
        {
            // A new brush is made on every read, so changing the returned brush's Color does not
            // change the marker; assign Brush instead.
            get { return new SolidColorBrush(Color.FromArgb((byte)(_argb >> 24), (byte)(_argb >> 16), (byte)(_argb >> 8), (byte)_argb)); }
            set
            {
                Color c = value.Color;
                // Packs the four bytes into the same layout the getter unpacks, so a colour that
                // is set comes back equal when read. This setter raises Brush even when the colour
                // is unchanged.
                _argb = (uint)(c.A << 24 | c.R << 16 | c.G << 8 | c.B);
                OnPropertyChanged("Brush");
            }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set { if (_isVisible == value) return; _isVisible = value; OnPropertyChanged("IsVisible"); }
        }
    }

    /// <summary>
    /// A named set of time markers of a report.
    /// </summary>
    [Serializable]
    public class TimeMarkerCollection : NotifyPropertyChangedBase
    {
        private string _name = string.Empty;
        private bool _displayLabel = true;
        private bool _displayTime;

        public TimeMarkerCollection()
        {
            // Made here, so Markers is not null on a new collection.
            Markers = new ObservableCollection<TimeMarker>();
        }

        public ObservableCollection<TimeMarker> Markers { get; private set; }

        public string Name
        {
            get { return _name; }
            set { if (_name == value) return; _name = value; OnPropertyChanged("Name"); }
        }

        /// <summary>
        /// Whether new markers show their label.
        /// </summary>
        public bool DisplayLabel
        {
            get { return _displayLabel; }
            set { if (_displayLabel == value) return; _displayLabel = value; OnPropertyChanged("DisplayLabel"); }
        }

        /// <summary>
        /// Whether new markers show their time.
        /// </summary>
        public bool DisplayTime
        {
            get { return _displayTime; }
            set { if (_displayTime == value) return; _displayTime = value; OnPropertyChanged("DisplayTime"); }
        }
    }
}
