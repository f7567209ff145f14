/*
 * Holds one read-only row of the marker grid: a label, a time, the format string used to render
 * that time, and the time elapsed since the preceding marker.
 */
using System;
namespace LORRIRIA.Reports
{
    public sealed class TimeMarkerSummary
    {
        private string _label;
        private DateTime _time;
        private TimeSpan _elapsed;
        private string _timeFormat;

        public TimeMarkerSummary(string label, DateTime time, string timeFormat, TimeSpan elapsed)
        {
            _label = label;
            _time = time;
            _timeFormat = timeFormat;
            _elapsed = elapsed;
        }

        public string Label
        {
            get
            {
                return _label;
            }
        }

        /// <summary>
        /// Formats on every read with the stored format string, so the grid shows text rather than
        /// a raw DateTime.
        /// </summary>
        public string Time
        {
            get
            {
                return _time.ToString(_timeFormat);
            }
        }

        public string TimeFormat
        {
            get
            {
                return _timeFormat;
            }
        }

        public TimeSpan Elapsed
        {
            get
            {
                return _elapsed;
            }
        }
    }
}
