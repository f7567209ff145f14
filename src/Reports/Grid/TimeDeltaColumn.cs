/*
 * Provides a text column that holds a shared TimeDeltaSyncObject, and that object, which formats
 * times as signed offsets from an epoch. Setting the epoch, start, end or minimum delta to a new
 * value rebuilds a TimeSpan format string. The format is sized to the largest offset within the
 * range and to the precision of the smallest delta. GetTimeSpanString applies that format. Refresh
 * raises a change notice for TimeSync so bound cells can re-read it.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace LORRIRIA.Reports.Grid
{
    public class TimeDeltaColumn : DataGridTextColumn
    {
        public TimeDeltaSyncObject TimeSync
        {
            get { return (TimeDeltaSyncObject)GetValue(TimeSyncProperty); }
            set { SetValue(TimeSyncProperty, value); }
        }

        public static readonly DependencyProperty TimeSyncProperty =
            DependencyProperty.Register("TimeSync", typeof(TimeDeltaSyncObject), typeof(TimeDeltaColumn), new PropertyMetadata(null));

        public void Refresh()
        {
            NotifyPropertyChanged("TimeSync");
        }
    }

    public class TimeDeltaSyncObject
    {
        private DateTime _epoch, _startTime, _endTime;
        private double _timeDelta;
        public DateTime Epoch { get { return _epoch; } set { if (_epoch != value) { _epoch = value; UpdateTimeFormatString(); } } }
        public DateTime StartTime { get { return _startTime; } set { if (_startTime != value) { _startTime = value; UpdateTimeFormatString(); } } }
        public DateTime EndTime { get { return _endTime; } set { if (_endTime != value) { _endTime = value; UpdateTimeFormatString(); } } }
        public TimeSpan TimeRange { get { return EndTime - StartTime; } }
        public double MinTimeDeltaSeconds { get { return _timeDelta; } set { if (_timeDelta != value) { _timeDelta = value; UpdateTimeFormatString(); } } }
        public TimeSpan MaxFromEpoch
        {
            get
            {
                // Returns the larger distance from the epoch to either end of the range. For
                // example, epoch 10:00 with a range of 09:30–12:00 gives 2 hours.
                TimeSpan s1 = Epoch - StartTime, s2 = EndTime - Epoch;
                return s1 > s2? s1 : s2;
            }
        }

        public String TimeFormatString { get; private set; }
        private void UpdateTimeFormatString()
        {
            TimeSpan maximum = MaxFromEpoch;
            StringBuilder formatString = new StringBuilder("{0:");
            // Each unit is added only when the largest offset reaches it. A 2-hour maximum gets
            // hours, minutes and seconds parts but no days part. Math.Abs keeps the checks working
            // when that offset is negative.
            if (Math.Abs(maximum.TotalDays) >= 1)
                formatString.Append(@"d\d\ ");
            if (Math.Abs(maximum.TotalHours) >= 1)
                formatString.Append(@"hh\:");
            if (Math.Abs(maximum.TotalMinutes) >= 1)
                formatString.Append(@"mm\:");
            if (Math.Abs(maximum.TotalSeconds) >= 1)
                formatString.Append(@"ss");

            // Fractional seconds are added only for a positive digit count, with one 'f' per
            // digit, so coarse steps print whole seconds.
            int digits = MTReport.GetNumberofSigDigits(MinTimeDeltaSeconds);
            if(digits > 0)
                formatString.Append(@"\." + new string('f', digits));

            formatString.Append('}');
            TimeFormatString = formatString.ToString();
        }

        public String GetTimeSpanString(DateTime current)
        {
            DateTime now = current.ToUniversalTime(),
                     epoch = Epoch.ToUniversalTime();
            // Both times are converted to UTC so that local and UTC inputs subtract consistently.
            TimeSpan result = now - epoch;
            // Positive spans get a "+" and negative ones a "-", which the custom format drops;
            // zero has no sign.
            return  (result.TotalMilliseconds > 0? "+" : result.TotalMilliseconds < 0? "-" : "") + String.Format(TimeFormatString, result);
        }
    }

}
