using System;

namespace LORRIRIA.Reports
{
    /// <summary>
    /// Provides data for the MarkerTimeChanged event.
    /// </summary>
    public class MarkerTimeChangedEventArgs : EventArgs
    {
        private DateTime _time;

        /// <summary>
        /// The time is fixed at construction and read-only for handlers.
        /// </summary>
        public MarkerTimeChangedEventArgs(DateTime time)
        {
            _time = time;
        }

        public DateTime Time { get { return _time; } }
    }
}
