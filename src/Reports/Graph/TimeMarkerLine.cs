/*
 * Draws a TimeMarker as a vertical, draggable line and keeps the two in step. Changes on the
 * marker are copied onto the line through its PropertyChanged event, and time changes on the line
 * are written back to the marker. Times are snapped to a grid whose step comes from the smallest
 * dataset reading rate in the report. Direct time sets are floored onto that grid, and dragged
 * positions are first rounded to the nearest grid point. Attaching a report hooks its children
 * collection and chart focus, recomputes precision and date format, then reapplies the marker's
 * time. Detaching removes both hooks.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Linq;
using LORRIRIA.Helper_Classes;
using System.Windows.Controls;
using LORRIRIA.Reports.DSViewStates;

namespace LORRIRIA.Reports.Graph
{
    public class TimeMarkerLine : GraphLine
    {
        private readonly TimeMarker _marker;

        private bool _displayTime;
        /// <summary>
        /// The number of decimal places of seconds used for the grid. It stays 0, a one-second
        /// grid, until a report with datasets is attached.
        /// </summary>
        private double _secondsPrecision;
        private DateTime _time = DateTime.Now;
        private bool _allowDragging = true;
        private string _format = Helpers.GetDateTimeFormat();

        public TimeMarkerLine(TimeMarker marker)
        {
            _marker = marker;
            // The field is set directly, so the time is neither rounded nor written back here.
            // Rounding happens when the report is attached.
            _time = marker.Time;
            DisplayLabel = marker.Label;
            LabelPosition = marker.LabelPosition;
            AllowDragging = marker.AllowDragging;
            IsLabelUserVisible = marker.DisplayLabel;
            DisplayTime = marker.DisplayTime;
            Thickness = marker.Thickness;
            LineBrush = marker.Brush;
            IsUserVisible = marker.IsVisible;
            _marker.PropertyChanged += marker_PropertyChanged;
        }

        /// <summary>
        /// Dragging is always offered to the base; AllowDragging turns it on and off on the drawn
        /// Line instead.
        /// </summary>
        protected override bool CanDrag
        {
            get { return true; }
        }

        protected override string DefaultDisplayLabel
        {
            get { return string.Empty; }
        }

        protected override Orientation Orientation
        {
            get
            {
                return Orientation.Vertical;
            }
        }

        public TimeMarker Marker
        {
            get { return this._marker; }
        }

        public override string Name
        {
            get
            {
                return global::LORRIRIA.Properties.LineManagementRes.TimeMarkerName;   
            }
        }

        public override string Description
        {
            get
            {
                return global::LORRIRIA.Properties.LineManagementRes.TimeMarkerDesc;
            }
        }

        public DateTime Time
        {
            get { return this._time; }
            set
            {
                // Round the time to the reading rate of the selected datasets
                var roundedTime = RoundToSecondsPrecision(value, RoundingMethod.Down);

                // Times are compared as UTC. If the marker reports the written-back time through
                // marker_PropertyChanged, it rounds to the same value and the setter returns here,
                // which ends the round trip.
                if (_time.ToUniversalTime().Equals(roundedTime.ToUniversalTime())) { return; }
                _time = roundedTime;
                _marker.Time = _time;
                OnPropertyChanged("Time");

                UpdateLabelText();
                UpdateLinePlacement();
                UpdateLabelPlacement();
            }
        }

        public bool DisplayTime
        {
            get { return _displayTime; }
            set
            {
                if (_displayTime == value) { return; }
                _displayTime = value;
                OnPropertyChanged("DisplayTime");

                UpdateLabelText();
                UpdateLabelPlacement();
            }
        }

        public bool AllowDragging
        {
            get { return _allowDragging; }
            set
            {
                if (_allowDragging == value) { return; }
                _allowDragging = value;
                // Before the line is drawn, Line is null and only the field keeps the setting.
                if (Line != null) { Line.CanDrag = _allowDragging; }
                OnPropertyChanged("AllowDragging");
            }
        }

        public string Format
        {
            get { return this._format; }
            set
            {
                if (this._format.Equals(value))
                {
                    return;
                }
                this._format = value;
                OnPropertyChanged("Format");

                UpdateLabelText();
                UpdateLabelPlacement();
            }
        }

        protected override string GetFullLabel()
        {
            if (!DisplayTime)
            {
                return DisplayLabel;
            }

            // Trim drops the separating space when DisplayLabel is empty, so an empty label with
            // time 12:00 shows just "12:00".
            return String.Format("{0} {1}", DisplayLabel, Time.ToString(Format)).Trim();
        }

        protected override double GetNormalizedValue()
        {
            // The chart position is the time in UTC ticks; ProcessLineValue turns such a value
            // back into a time.
            return _time.ToUniversalTime().Ticks;
        }

        private void RecalculatePrecision()
        {
            // With no report or no datasets, the previous precision is kept.
            if (Report != null && Report.Children.Datasets.Any())
            {
                var seconds = Report.Children.Datasets.Min(a => a.ReadingRate.Seconds);
                _secondsPrecision = MTReport.GetNumberofSigDigits(seconds);
            }
        }

        protected override void ProcessLineValue(double value)
        {
            // The dragged value is rounded to the nearest grid point before the setter floors it.
            // A time already on the grid survives flooring unchanged. For example, with precision
            // 0, 12:00:04.6 becomes 12:00:05. Math.Round on decimal rounds halves to even, so
            // exactly 4.5 steps becomes 4.
            var time = new DateTime(Convert.ToInt64(value)).ToLocalTime();
            time = RoundToSecondsPrecision(time, RoundingMethod.Midpoint);
            Time = time;
        }

        private enum RoundingMethod
        {
            Up,
            Down,
            Midpoint
        }

        private DateTime RoundToSecondsPrecision(DateTime time, RoundingMethod roundingMethod)
        {
            // Calculate the sensor reading rate in ticks
            // The grid step in ticks, e.g. precision 0 gives 10,000,000 ticks (1 s) and precision
            // 1 gives 1,000,000 ticks (0.1 s).
            var readingRate = (decimal)Math.Pow(10, -_secondsPrecision) * TimeSpan.TicksPerSecond;
            // The division is done in decimal, so count keeps its fraction for the chosen
            // rounding.
            var count = time.ToUniversalTime().Ticks / readingRate;

            decimal roundedCount;
            switch (roundingMethod)
            {
                case RoundingMethod.Up:
                    roundedCount = Math.Ceiling(count);
                    break;
                case RoundingMethod.Down:
                    roundedCount = Math.Floor(count);
                    break;
                default:
                    roundedCount = Math.Round(count);
                    break;
            }

            // The grid is laid out in UTC ticks, and the result is converted back to local time
            // for display.
            var convertedTime = new DateTime(Convert.ToInt64(roundedCount * readingRate), DateTimeKind.Utc);
            return convertedTime.ToLocalTime();
        }

        protected override void ProcessReportAttached()
        {
            Report.Children.CollectionChanged += Children_CollectionChanged;
            Report.Chart.GotFocus += Chart_GotFocus;
            // Precision is computed before the marker time is reapplied, so that time is snapped
            // to this report's grid.
            RecalculatePrecision();
            Format = Report.Children.DateFormat;
            // The marker's time is put on the grid of the report's reading rates.
            Time = _marker.Time;
        }

        protected override void ProcessReportDetached()
        {
            Report.Children.CollectionChanged -= Children_CollectionChanged;
            Report.Chart.GotFocus -= Chart_GotFocus;
        }

        public override void Refresh()
        {
            // Change the format of the date when the component's Timestamp Format changes.
            Format = Report.Children.DateFormat;
            
            base.Refresh();
        }

        private void Chart_GotFocus(object sender, RoutedEventArgs e)
        {
            // Label placement is recalculated whenever the chart takes focus.
            UpdateLabelPlacement();
        }

        private void Children_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Adding or removing datasets can change the grid step, but the current time is not
            // re-snapped here. The new step applies from the next time that is set.
            RecalculatePrecision();
            Format = Report.Children.DateFormat;
        }

        private void marker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Each property goes through the line's own setter, so unchanged values do nothing.
            // Property names not listed here are ignored.
            switch (e.PropertyName)
            {
                case "Label":
                    DisplayLabel = _marker.Label;
                    break;

                case "LabelPosition":
                    LabelPosition = _marker.LabelPosition;
                    break;

                case "AllowDragging":
                    AllowDragging = _marker.AllowDragging;
                    break;

                case "DisplayLabel":
                    IsLabelUserVisible = _marker.DisplayLabel;
                    break;

                case "DisplayTime":
                    DisplayTime = _marker.DisplayTime;
                    break;

                case "Thickness":
                    Thickness = _marker.Thickness;
                    break;

                case "Brush":
                    LineBrush = _marker.Brush;
                    break;

                case "IsVisible":
                    IsUserVisible = _marker.IsVisible;
                    break;

                case "Time":
                    this.Time = _marker.Time;
                    break;
            }
        }
    }
}
