/*
 * Models a workflow trigger that fires at a set time of day, either once or on a daily, weekly,
 * monthly or yearly recurrence. Time holds the anchor date and time, and GetFirstTriggerTime moves
 * it forward to the first moment that fits the recurrence settings. TestDate (reached through Test
 * with the current clock) and GetNextTriggerTime both count from that first firing. Monthly and
 * yearly rules pick either a numbered day, held in DayInterval, or the nth or last occurrence of a
 * weekday when ByPattern is set. Each settings property raises a change notification and rebuilds
 * the localized Description when its value changes, and the settings pass through binary
 * serialization under the same name constants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Windows;
using VelleNix;
using MTCommon.Extensions;
using LORRIRIA.Properties;
using WPFLocalizeExtension.Engine;

namespace LORRIRIA.Workflows.WorkFlowTriggers
{
    [Serializable]
    public partial class TimeWorkFlowTrigger : SyncWorkFlowTrigger
    {
        #region Constructors

        /// <summary>
        /// Defaults to one hour ahead of now, cut to the whole minute, with every interval at 1.
        /// Recurrence is not assigned, so it keeps its type's default. Each assignment goes through
        /// a property setter, so Description is rebuilt after every one.
        /// </summary>
        public TimeWorkFlowTrigger()
        {
            DateTime now = DateTime.Now;
            // Seconds and fractions are dropped and the Kind of the current time is kept; at
            // 09:17:42 this gives 10:17:00.
            Time = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0, now.Kind).AddHours(1);

            DayInterval = 1;
            WeekInterval = 1;
            MonthInterval = 1;
            YearInterval = 1;
            // Shifts DayOfWeek so Monday becomes 0 and Sunday becomes 6: Sunday is 0 in DayOfWeek,
            // so it gives -1 and the next line wraps it to 6.
            int dow = (int)Time.DayOfWeek - 1;
            if (dow < 0) { dow += 7; }
            // Builds the one-bit flag value 2^dow, so a Wednesday (dow 2) gives 4 and a Sunday
            // (dow 6) gives 64.
            DayOfWeekFlagged = (RecurrenceDayOfWeek)(int)Math.Pow(2, dow);
            DayOfWeek = DayOfWeek.Monday;
            MonthOfYear = (RecurrenceMonthOfYear)Time.Month;
            WeekOfMonth = RecurrenceWeekOfMonth.First;

            // TimeFormat is not one of the recurrence settings, so it is filled in separately from
            // the current short date and time formats.
            UpdateDateTimeFormat();
        }

        /// <summary>
        /// A copy of the trigger's settings and target.
        /// </summary>
        private TimeWorkFlowTrigger(TimeWorkFlowTrigger trigger) : base(trigger)
        {
            // Each value is copied through its setter, so each raises its change notification and
            // the last assignment leaves Description matching the copied settings. TimeFormat is
            // copied here as well.
            Recurrence = trigger.Recurrence;
            DayInterval = trigger.DayInterval;
            WeekInterval = trigger.WeekInterval;
            MonthInterval = trigger.MonthInterval;
            YearInterval = trigger.YearInterval;
            DayOfWeekFlagged = trigger.DayOfWeekFlagged;
            DayOfWeek = trigger.DayOfWeek;
            WeekOfMonth = trigger.WeekOfMonth;
            MonthOfYear = trigger.MonthOfYear;
            ByPattern = trigger.ByPattern;
            Time = trigger.Time;
            TimeFormat = trigger.TimeFormat;
        }

        /// <summary>
        /// Rebuilds the settings from the entries written by GetObjectData. TimeFormat is not among
        /// those entries, so it is left unset here.
        /// </summary>
        private TimeWorkFlowTrigger(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Reset the property value using the GetValue method.
            SerializationInfoEnumerator e = info.GetEnumerator();

            // Walks every stored entry and picks out the ones named by this class's constants;
            // entries with other names, such as any added by the base class, fall through the
            // switch untouched. A setting with no entry keeps its default value, and Description
            // is rebuilt as each value arrives, in whatever order the stream holds them.
            while (e.MoveNext())
            {
                SerializationEntry entry = e.Current;

                switch (entry.Name)
                {
                    case RecurrencePropertyString:
                        Recurrence = (Recurrence)info.GetValue(entry.Name, typeof(Recurrence));
                        break;
                    case DayIntervalPropertyString:
                        DayInterval = info.GetInt32(entry.Name);
                        break;
                    case WeekIntervalPropertyString:
                        WeekInterval = info.GetInt32(entry.Name);
                        break;
                    case MonthIntervalPropertyString:
                        MonthInterval = info.GetInt32(entry.Name);
                        break;
                    case YearIntervalPropertyString:
                        YearInterval = info.GetInt32(entry.Name);
                        break;
                    case DayOfWeekFlaggedPropertyString:
                        DayOfWeekFlagged = (RecurrenceDayOfWeek)info.GetValue(entry.Name, typeof(RecurrenceDayOfWeek));
                        break;
                    case DayOfWeekPropertyString:
                        DayOfWeek = (DayOfWeek)info.GetValue(entry.Name, typeof(DayOfWeek));
                        break;
                    case WeekOfMonthPropertyString:
                        WeekOfMonth = (RecurrenceWeekOfMonth)info.GetValue(entry.Name, typeof(RecurrenceWeekOfMonth));
                        break;
                    case MonthOfYearPropertyString:
                        MonthOfYear = (RecurrenceMonthOfYear)info.GetValue(entry.Name, typeof(RecurrenceMonthOfYear));
                        break;
                    case ByPatternPropertyString:
                        ByPattern = info.GetBoolean(entry.Name);
                        break;
                    case TimePropertyString:
                        Time = info.GetDateTime(entry.Name);
                        break;
                }
            }
        }

        #endregion

        #region Identification

        /// <summary>
        /// Returns the localized display name from the workflow resources, the same for every
        /// instance.
        /// </summary>
        public override string Name
        {
            get { return WorkflowsRes.TimeTriggerName; }
        }

        #endregion
        #region Properties

        #region Recurrence

        /// <summary>
        /// The same constant names both the change notification and the serialization entry, so
        /// changing its text also changes which stored entry is read back.
        /// </summary>
        private const string RecurrencePropertyString = "Recurrence";
        private Recurrence _Recurrence;
        /// <summary>
        /// Like every setting below, the setter ignores an unchanged value; otherwise it stores it,
        /// notifies listeners and rebuilds Description.
        /// </summary>
        public Recurrence Recurrence
        {
            get { return _Recurrence; }
            set
            {
                if (value == _Recurrence) { return; }
                _Recurrence = value;
                OnPropertyChanged(RecurrencePropertyString);
                UpdateDescription();
            }
        }

        #endregion
        
        #region DayInterval

        private const string DayIntervalPropertyString = "DayInterval";
        private int _DayInterval;
        /// <summary>
        /// Serves two roles: the number of days between daily firings, and the day of the month for
        /// monthly and yearly rules when ByPattern is false.
        /// </summary>
        public int DayInterval
        {
            get { return _DayInterval; }
            set
            {
                if (value == _DayInterval) { return; }
                _DayInterval = value;
                OnPropertyChanged(DayIntervalPropertyString);
                UpdateDescription();
            }
        }
        #endregion

        #region WeekInterval

        private const string WeekIntervalPropertyString = "WeekInterval";
        private int _WeekInterval;

        /// <summary>
        /// Number of weeks between firing weeks of the weekly rule, counted from the week that
        /// holds the first firing; IsValid requires it to be positive.
        /// </summary>
        public int WeekInterval
        {
            get { return _WeekInterval; }
            set
            {
                if (value == _WeekInterval) { return; }
                _WeekInterval = value;
                OnPropertyChanged(WeekIntervalPropertyString);
                UpdateDescription();
            }
        }
        #endregion

        #region MonthInterval

        private const string MonthIntervalPropertyString = "MonthInterval";
        private int _MonthInterval;
        /// <summary>
        /// Months between monthly firings; GetNextTriggerTime divides by it with integer division,
        /// and IsValid requires it above zero.
        /// </summary>
        public int MonthInterval
        {
            get{return _MonthInterval;}
            set
            {
                if (value == _MonthInterval) { return; }
                _MonthInterval = value;
                OnPropertyChanged(MonthIntervalPropertyString);
                UpdateDescription();
            }
        }

        #endregion

        #region YearInterval

        private const string YearIntervalPropertyString = "YearInterval";
        private int _YearInterval;
        /// <summary>
        /// Years between yearly firings, counted from the year of the first firing.
        /// </summary>
        public int YearInterval
        {
            get{return _YearInterval;}
            set
            {
                if (value == _YearInterval) { return; }
                _YearInterval = value;
                OnPropertyChanged(YearIntervalPropertyString);
                UpdateDescription();
            }
        }
        #endregion

        #region DayOfWeekFlagged

        private const string DayOfWeekFlaggedPropertyString = "DayOfWeekFlagged";
        private RecurrenceDayOfWeek _DayOfWeekFlagged;
        /// <summary>
        /// Bitwise set of weekdays for the weekly rule, and several days may be combined. With no
        /// bit set, the weekly day-by-day searches never find a match, and IsValid rejects that
        /// case.
        /// </summary>
        public RecurrenceDayOfWeek DayOfWeekFlagged
        {
            get{return _DayOfWeekFlagged;}
            set
            {
                if (value == _DayOfWeekFlagged) { return; }
                _DayOfWeekFlagged = value;
                OnPropertyChanged(DayOfWeekFlaggedPropertyString);
                UpdateDescription();
            }
        }
        #endregion

        #region DayOfWeek
        private const string DayOfWeekPropertyString = "DayOfWeek";
        private DayOfWeek _DayOfWeek;
        /// <summary>
        /// Single weekday used only by the monthly and yearly pattern rules, separate from the
        /// weekly flags.
        /// </summary>
        public DayOfWeek DayOfWeek
        {
            get{return _DayOfWeek;}
            set
            {
                if (value == _DayOfWeek) { return; }
                _DayOfWeek = value;
                OnPropertyChanged(DayOfWeekPropertyString);
                UpdateDescription();
            }
        }
        #endregion

        #region WeekOfMonth

        private const string WeekOfMonthPropertyString = "WeekOfMonth";
        private RecurrenceWeekOfMonth _WeekOfMonth;
        /// <summary>
        /// Which occurrence of DayOfWeek in the month a pattern rule uses; Last is handled apart
        /// from the numbered values, which are compared by their integer value.
        /// </summary>
        public RecurrenceWeekOfMonth WeekOfMonth
        {
            get{return _WeekOfMonth;}
            set
            {
                if (value == _WeekOfMonth) { return; }
                _WeekOfMonth = value;
                OnPropertyChanged(WeekOfMonthPropertyString);
                UpdateDescription();
            }
        }

        #endregion

        #region MonthOfYear

        private const string MonthOfYearPropertyString = "MonthOfYear";
        private RecurrenceMonthOfYear _MonthOfYear;
        /// <summary>
        /// Month for yearly rules; its integer value is compared with DateTime.Month and passed to
        /// DateTime.DaysInMonth, so it must fall in 1 to 12.
        /// </summary>
        public RecurrenceMonthOfYear MonthOfYear
        {
            get{return _MonthOfYear;}
            set
            {
                if (value == _MonthOfYear) { return; }
                _MonthOfYear = value;
                OnPropertyChanged(MonthOfYearPropertyString);
                UpdateDescription();
            }
        }
        #endregion

        #region ByPattern

        private const string ByPatternPropertyString = "ByPattern";
        private bool _ByPattern;
        /// <summary>
        /// For monthly and yearly rules, true chooses the weekday-occurrence pattern and false a
        /// numbered day taken from DayInterval; other recurrences ignore it.
        /// </summary>
        public bool ByPattern
        {
            get{return _ByPattern;}
            set
            {
                if (value == _ByPattern) { return; }
                _ByPattern = value;
                OnPropertyChanged(ByPatternPropertyString);
                UpdateDescription();
            }
        }

        #endregion

        #region Time

        private const string TimePropertyString = "Time";
        private DateTime _Time;
        /// <summary>
        /// Anchor of the schedule: its hour and minute give the firing time of day for every
        /// recurrence, and its date is where the search for the first firing starts.
        /// </summary>
        public DateTime Time
        {
            get{return _Time;}
            set
            {
                if (value == _Time) { return; }
                _Time = value;
                OnPropertyChanged(TimePropertyString);
                UpdateDescription();
            }
        }

        #endregion

        private string _timeFormat;
        /// <summary>
        /// Combined short date and time format for display; unlike the settings above it does not
        /// rebuild Description, and it is not serialized.
        /// </summary>
        public string TimeFormat
        {
            get { return _timeFormat; }
            set
            {
                if (_timeFormat == value) { return; }
                _timeFormat = value;
                OnPropertyChanged("TimeFormat");
            }
        }
        #endregion

        /// <summary>
        /// Ignores the device and checks the current clock. MatchTime compares only hour and
        /// minute, so every call made within the firing minute returns true.
        /// </summary>
        protected override bool Test(Device d)
        {
            //simply take current time and test against trigger time.  If within minute, return true
            return TestDate(DateTime.Now);
        }

        /// <summary>
        /// A moment fires when its hour and minute match the first firing and its date fits the
        /// recurrence, counted from that first firing.
        /// </summary>
        private bool TestDate(DateTime now)
        {
            DateTime firstTriggerTime = GetFirstTriggerTime();

            // Rejecting on hour and minute first leaves only a date check for each case below.
            if (!MatchTime(now, firstTriggerTime)) { return false; }

            switch (Recurrence)
            {
                case Recurrence.OneOff:
                    // A one-off fires only on the date of its first firing.
                    return now.Date == firstTriggerTime.Date;
                case Recurrence.Daily:
                    // Daily spacing is left to the IsMultipleOfDays extension, given the first
                    // firing and DayInterval.
                    return now.IsMultipleOfDays(firstTriggerTime, DayInterval);
                case Recurrence.Weekly:
                    return MatchWeeklyTrigger(now, firstTriggerTime);
                case Recurrence.Monthly:
                    // Pattern form: the month distance from the first firing, passed through Mod
                    // with MonthInterval, must be zero, and the day must be the chosen occurrence
                    // of DayOfWeek.
                    if (ByPattern)
                    {
                        return now.MonthDiff(firstTriggerTime).Mod(MonthInterval) == 0 &&
                               now.DayOfWeek == DayOfWeek &&
                               MatchWeekOfMonth(now, WeekOfMonth);
                    }
                    // Numbered form: DayInterval is clamped to the month's length, so a setting of
                    // 31 fires on day 30 of a 30-day month and on day 28 or 29 of February.
                    return now.MonthDiff(firstTriggerTime).Mod(MonthInterval) == 0 &&
                           Math.Min(DayInterval, DateTime.DaysInMonth(now.Year, now.Month)) == now.Day;
                case Recurrence.Yearly:
                    if (ByPattern)
                    {
                        // Pattern form: the year distance, passed through Mod with YearInterval,
                        // must be zero, in MonthOfYear, on the chosen weekday occurrence.
                        return (now.Year - firstTriggerTime.Year).Mod(YearInterval) == 0 &&
                               (int)MonthOfYear == now.Month && now.DayOfWeek == DayOfWeek && MatchWeekOfMonth(now, WeekOfMonth);
                    }
                    // Here DayInterval is compared with the day without clamping, so a day the
                    // month lacks in a given year matches nothing that year.
                    return (now.Year - firstTriggerTime.Year).Mod(YearInterval) == 0 && (int)MonthOfYear == now.Month && DayInterval == now.Day;
                default:
                    // A recurrence value outside the five handled ones never fires.
                    return false;
            }
        }

        /// <summary>
        /// Returns the next <see cref="DateTime"/> value that the model should next trigger.
        /// </summary>
        /// <returns>Returns <see cref="DateTime.MinValue"/> if the model has passed it's last trigger time.</returns>
        public DateTime GetNextTriggerTime()
        {
            DateTime triggerTime;
            var now = DateTime.Now;
            var firstTriggerTime = GetFirstTriggerTime();
            // Before the first firing, the first firing itself is next; past this line, now is at
            // or after it.
            if (now < firstTriggerTime) { return firstTriggerTime; }

            switch (Recurrence)
            {
                case Recurrence.OneOff:
                    // A one-off at or past its only firing has no next time and reports MinValue.
                    triggerTime = DateTime.MinValue;
                    break;
                case Recurrence.Daily:
                    // Jumps to the last firing on or before today's date, then steps forward. E.g.
                    // Time on day 0 at 16:45, DayInterval 2, now day 5 at 10:00: 5 / 2 floors to
                    // 2, giving day 4 at 16:45, which is before now, so one step gives day 6 at
                    // 16:45.
                    double intervalMulitples = Math.Floor((now.Date - Time.Date).TotalDays / DayInterval);
                    triggerTime = Time.AddDays(intervalMulitples * DayInterval);
                    // The stop test is "not before now", so a firing at exactly now is returned.
                    while (triggerTime < now) { triggerTime = triggerTime.AddDays(DayInterval); }
                    break;
                case Recurrence.Weekly:
                    //Get the first day of configured first week
                    //Get current start of work week
                    const int daysInWeek = 7;
                    // Weeks are counted between the results of the StartOfWeek extension for the
                    // first firing and for now.
                    var firstWeek = firstTriggerTime.StartOfWeek();
                    var currentWeek = now.StartOfWeek();
                    var weeks = (int) Math.Floor((currentWeek.Date - firstWeek.Date).TotalDays / daysInWeek);
                    // Rounds the week count down to a multiple of WeekInterval: 5 weeks with
                    // WeekInterval 2 gives 4, i.e. 28 days past the first week's start.
                    triggerTime = firstWeek.AddDays((weeks - weeks % WeekInterval) * daysInWeek);
                    // Steps one day at a time until a day is both a firing day under
                    // MatchWeeklyTrigger and not before now; this may run on into the next firing
                    // week.
                    while (!MatchWeeklyTrigger(triggerTime, firstTriggerTime) || triggerTime < now) { triggerTime = triggerTime.AddDays(1); }
                    break;
                case Recurrence.Monthly:
                    // Integer division rounds the month distance down to a multiple of
                    // MonthInterval: a distance of 7 with MonthInterval 3 gives 6.
                    int monthIterarions = ((now.MonthDiff(firstTriggerTime) / MonthInterval) * MonthInterval);
                    triggerTime = firstTriggerTime.AddMonths(monthIterarions);

                    if (ByPattern)
                    {
                        // GetNthWeekdayOfMonth returns midnight, so Time's time of day is added
                        // back. The loop moves MonthInterval months at a time and picks the
                        // weekday again in each new month until the result is not before now.
                        triggerTime = GetNthWeekdayOfMonth(triggerTime, DayOfWeek, WeekOfMonth) + Time.TimeOfDay;
                        while (triggerTime < now)
                        {
                            triggerTime = triggerTime.AddMonths(MonthInterval);
                            triggerTime = GetNthWeekdayOfMonth(triggerTime, DayOfWeek, WeekOfMonth) + Time.TimeOfDay;
                        }
                    }
                    else
                    {
                        // Clamps the numbered day to this month's length and moves there by adding
                        // the difference in days.
                        int day = Math.Min(DayInterval, DateTime.DaysInMonth(triggerTime.Year, triggerTime.Month));
                        triggerTime = triggerTime.AddDays(day - triggerTime.Day);
                        while (triggerTime < now)
                        {
                            triggerTime = triggerTime.AddMonths(MonthInterval);
                            // Clamping again after each AddMonths keeps a short month from
                            // lowering later days: with DayInterval 31, a 28-day February gives
                            // day 28, AddMonths lands on March 28, and the clamp moves it back to
                            // 31.
                            day = Math.Min(DayInterval, DateTime.DaysInMonth(triggerTime.Year, triggerTime.Month));
                            triggerTime = triggerTime.AddDays(day - triggerTime.Day);
                        }
                    }
                    break;
                case Recurrence.Yearly:
                    if (ByPattern)
                    {
                        // The pattern form counts in months: the distance is rounded down to a
                        // multiple of YearInterval × 12, so with YearInterval 2 a distance of 30
                        // months gives 24.
                        var monthDiff = YearInterval * 12;
                        var calcIterations = (now.MonthDiff(firstTriggerTime) / monthDiff * monthDiff);
                        triggerTime = firstTriggerTime.AddMonths(calcIterations);
                        triggerTime = GetNthWeekdayOfMonth(triggerTime, DayOfWeek, WeekOfMonth) + Time.TimeOfDay;
                        while (triggerTime < now)
                        {
                            // Each step moves YearInterval years and picks the weekday occurrence
                            // again in that month.
                            triggerTime = triggerTime.AddYears(YearInterval);
                            triggerTime = GetNthWeekdayOfMonth(triggerTime, DayOfWeek, WeekOfMonth) + Time.TimeOfDay;
                        }
                    }
                    else
                    {
                        // Starts from the first firing, whose day GetFirstTriggerTime already set
                        // to DayInterval, and steps by YearInterval.
                        triggerTime = firstTriggerTime;
                        //conundrum: if not initialized properly for specific day interval, not all years are multiples of day interval... triggers will be skipped until interval is met
                        //do first part of calculation to start at least from a year that has an adequate number of days.
                        while (triggerTime < now || DayInterval > DateTime.DaysInMonth(triggerTime.Year, triggerTime.Month))
                        {
                            // AddYears turns day 29 of February into day 28 in a non-leap year;
                            // the loop keeps going while the month is shorter than DayInterval.
                            triggerTime = triggerTime.AddYears(YearInterval);
                        }
                        var day = Math.Min(DayInterval, DateTime.DaysInMonth(triggerTime.Year, triggerTime.Month));
                        // With YearInterval 1 and DayInterval 29 in February, a landing on
                        // February 28 of a leap year passes the loop test, and this adds the one
                        // missing day to reach the 29th.
                        triggerTime = triggerTime.AddDays(day - triggerTime.Day);
                    }
                    break;
                default:
                    // Unknown recurrence values have no next time.
                    triggerTime = DateTime.MinValue;
                    break;
            }

            return triggerTime;

        }

        /// <summary>
        /// Prints TestDate results for fixed sample settings to the console. It overwrites this
        /// trigger's own settings as it goes, each change notifying listeners and rebuilding
        /// Description, and leaves the trigger set up as a monthly pattern rule.
        /// </summary>
        public void TestTimes()
        {
            DateTime testTime;
            // The sample anchor carries 5 seconds, which MatchTime ignores.
            Time = new DateTime(2014, 7, 11, 16, 45, 5);
            DayInterval = 2;
            Recurrence = Recurrence.Daily;
            testTime = Time;
            Console.WriteLine(TestDate(testTime.AddDays(6)));
            //and for weird somehow hour change on daily
            Time = new DateTime(2014, 7, 11, 16, 45, 5);
            Recurrence = Recurrence.Daily;
            testTime = Time;
            // Samples 50 ms either side of the same moment; both stay in the 16:45 minute, so
            // MatchTime passes for both.
            Console.WriteLine(TestDate((testTime.AddDays(6)).AddMilliseconds(-50)));
            Console.WriteLine(TestDate((testTime.AddDays(6)).AddMilliseconds(50)));
            //test weekly - week endings for common transitional week lengths (4, 5, 6, 7)
            Recurrence = Recurrence.Weekly;
            WeekInterval = 2;
            // Three flagged days with WeekInterval 2 give a weekly rule on three days of every
            // second week.
            DayOfWeekFlagged = RecurrenceDayOfWeek.Tuesday | RecurrenceDayOfWeek.Thursday | RecurrenceDayOfWeek.Friday;
            testTime = Time;
            Console.WriteLine(TestDate(testTime.AddDays(14)));
            testTime = Time;
            Console.WriteLine(TestDate(testTime.AddDays(21)));
            testTime = Time;
            Console.WriteLine(TestDate(testTime.AddDays(28)));
            testTime = Time;
            Console.WriteLine(TestDate(testTime.AddDays(13)));
            testTime = Time;
            Console.WriteLine(TestDate(testTime.AddDays(12)));
            testTime = Time;
            testTime = testTime.AddDays(14);
            // 100 ms before the 14-day mark still falls in the 16:45 minute.
            Console.WriteLine(TestDate(testTime.AddMilliseconds(-100)));
            //test monthly trigger
            Recurrence = Recurrence.Monthly;
            ByPattern = false;
            // DayInterval serves here as the day of the month.
            DayInterval = 11;
            MonthInterval = 2;
            Console.WriteLine(TestDate(new DateTime(2015, 6, 11, 16, 45, 5)));
            Console.WriteLine(TestDate(new DateTime(2015, 5, 11, 16, 45, 5)));
            MonthInterval = 5;

            Console.WriteLine(TestDate(new DateTime(2015, 10, 11, 16, 45, 5)));
            Console.WriteLine(TestDate(new DateTime(2015, 9, 11, 16, 45, 5)));

            Recurrence = Recurrence.Monthly;
            // Second Friday, every month; the two samples fall on consecutive days, so at most one
            // of them can be a Friday.
            ByPattern = true;
            MonthInterval = 1;
            WeekOfMonth = RecurrenceWeekOfMonth.Second;
            DayOfWeek = DayOfWeek.Friday;
            Console.WriteLine(TestDate(new DateTime(2014, 8, 8, 16, 45, 5)));
            Console.WriteLine(TestDate(new DateTime(2014, 8, 9, 16, 45, 5)));
        }

        /// <summary>
        /// Checks that the settings let the schedule searches finish; OneOff and any unknown value
        /// are always accepted.
        /// </summary>
        public override bool IsValid()
        {
            switch (Recurrence)
            {
                default:
                case Recurrence.OneOff:
                    return true;
                case Recurrence.Daily:
                    return DayInterval > 0;
                case Recurrence.Weekly:
                    // At least one weekday bit must be set, or the weekly day-by-day searches
                    // never stop.
                    return WeekInterval > 0 && DayOfWeekFlagged > 0;
                case Recurrence.Monthly:
                    if (ByPattern)
                    {
                        return MonthInterval > 0;
                    }
                    // The numbered day must lie in 1 to 31; shorter months are handled by clamping
                    // in the search methods.
                    return DayInterval > 0 && DayInterval < 32 && MonthInterval > 0;
                case Recurrence.Yearly:
                    // Pattern rules need only a positive YearInterval.
                    var value = YearInterval > 0;
                    if (ByPattern) { return value; }
                    
                    // A day the month has in no year, not even a leap year such as 2000 (30
                    // February), is rejected here: the search for its next firing would run on
                    // through every year to the last and throw.
                    if (value && DayInterval > 0 && DayInterval <= DateTime.DaysInMonth(2000, (int)MonthOfYear))
                    {
                        // Also checks the day against the month in the year of the next firing;
                        // this calls GetNextTriggerTime, so the result is computed from the
                        // current clock.
                        var firstTrigger = GetNextTriggerTime();
                        return DayInterval <= DateTime.DaysInMonth(firstTrigger.Year, (int)MonthOfYear);
                    }
                    return false;
            }
        }

        /// <summary>
        /// Joins the short date and short time formats from Helpers with a space and stores the
        /// result in TimeFormat.
        /// </summary>
        public void UpdateDateTimeFormat()
        {
            TimeFormat = Helpers.GetShortDateFormat() + " " + Helpers.GetShortTimeFormat();
        }

        #region Helpers

        /// <summary>
        /// A day matches when it is a flagged weekday and lies a whole multiple of WeekInterval
        /// weeks after the start of the first firing's week. E.g. with WeekInterval 2, a day 10
        /// days after that start is in week 1 and fails, while one 15 days after is in week 2 and
        /// can match.
        /// </summary>
        private bool MatchWeeklyTrigger(DateTime time, DateTime firstTriggerTime)
        {
            ////Get the first day of configured first week
            ////confirm that the difference in weeks is a multiple of intervals
            ////confirm day of week matches interval
            var calcWeek = firstTriggerTime.StartOfWeek();
            // Floor rounds a partial week down, so every moment in the same seven-day block gets
            // one week number.
            var res = Math.Floor((time - calcWeek).TotalDays / (7));
            return (res % (WeekInterval)) == 0 && MatchDoW(time.DayOfWeek, DayOfWeekFlagged);
        }

        /// <summary>
        /// Bit pattern matching.  Weekdays in a trigger will be a bitwise integer of the days of the week that it should trigger on
        /// </summary>
        /// <param name="day">The <see cref="DayOfWeek"/> to test.</param>
        /// <param name="rDay">The bitwise <see cref="RecurrenceDayOfWeek"/> to test against.</param>
        /// <returns>Returns true if the configuration enables the day of week.</returns>
        private bool MatchDoW(DayOfWeek day, RecurrenceDayOfWeek rDay)
        {
            // Maps each DayOfWeek value to its named flag and tests that bit in rDay; a value
            // outside the seven days returns false.
            switch (day)
            {
                case DayOfWeek.Monday:
                    return (rDay & RecurrenceDayOfWeek.Monday) == RecurrenceDayOfWeek.Monday;
                case DayOfWeek.Tuesday:
                    return (rDay & RecurrenceDayOfWeek.Tuesday) == RecurrenceDayOfWeek.Tuesday;
                case DayOfWeek.Wednesday:
                    return (rDay & RecurrenceDayOfWeek.Wednesday) == RecurrenceDayOfWeek.Wednesday;
                case DayOfWeek.Thursday:
                    return (rDay & RecurrenceDayOfWeek.Thursday) == RecurrenceDayOfWeek.Thursday;
                case DayOfWeek.Friday:
                    return (rDay & RecurrenceDayOfWeek.Friday) == RecurrenceDayOfWeek.Friday;
                case DayOfWeek.Saturday:
                    return (rDay & RecurrenceDayOfWeek.Saturday) == RecurrenceDayOfWeek.Saturday;
                case DayOfWeek.Sunday:
                    return (rDay & RecurrenceDayOfWeek.Sunday) == RecurrenceDayOfWeek.Sunday;
            }
            return false;
        }

        private bool MatchWeekOfMonth(DateTime time, RecurrenceWeekOfMonth weekOfMonth)
        {
            // The nth weekday of a name falls in the nth run of seven days; the last in the final
            // seven days of the month.
            if (weekOfMonth == RecurrenceWeekOfMonth.Last)
            {
                // E.g. in a 30-day month, day 24 gives 31 > 30 and matches; day 23 gives 30 and
                // does not.
                return time.DayOfMonth() + 7 > time.TotalDaysInMonth();
            }
            else
            {
                // Days 1 to 7 give 1, days 8 to 14 give 2, and so on; the result is compared with
                // the enum's integer value, so the numbered members must equal their week numbers.
                return (time.DayOfMonth() - 1) / 7 + 1 == (int)weekOfMonth;
            }
        }

        /// <summary>
        /// Calculates the first <see cref="DateTime"/> at which the model's configured recurrence triggers.
        /// </summary>
        internal DateTime GetFirstTriggerTime()
        {
            // Starts at Time; Daily returns it unchanged, and so does OneOff, which has no case.
            DateTime firstTriggerTime = Time;
            switch (Recurrence)
            {
                case Recurrence.Daily:
                    break;
                case Recurrence.Weekly:
                    // Walks forward from Time's own date to the first flagged weekday, at most six
                    // steps when any flag is set.
                    while (!MatchDoW(firstTriggerTime.DayOfWeek, DayOfWeekFlagged))
                    {
                        firstTriggerTime = firstTriggerTime.AddDays(1);
                    }
                    break;
                case Recurrence.Monthly:
                    if (ByPattern)
                    {
                        // The chosen weekday occurrence in Time's month, at Time's time of day.
                        DateTime test = GetNthWeekdayOfMonth(Time, DayOfWeek, WeekOfMonth) + Time.TimeOfDay;
                        // If Time already falls on that day, Time itself is the first firing,
                        // seconds included. Otherwise this month's occurrence is used if it is
                        // still ahead, or else next month's.
                        if (test.Date != Time.Date)
                        {
                            firstTriggerTime = (test > Time) ? test : GetNthWeekdayOfMonth(Time.AddMonths(1), DayOfWeek, WeekOfMonth) + Time.TimeOfDay;
                        }
                    }
                    else
                    {
                        // Numbered day clamped to Time's month, at Time's hour and minute with
                        // seconds dropped.
                        firstTriggerTime = new DateTime(Time.Year, Time.Month, Math.Min(DayInterval, DateTime.DaysInMonth(Time.Year, Time.Month)), Time.Hour, Time.Minute, 0);
                        if (firstTriggerTime < Time)
                        {
                            // Once that moment has passed, moves one month on and clamps again:
                            // from day 30 of a 30-day month, AddMonths gives day 30 of the next,
                            // and the clamp raises it to 31 when DayInterval is 31.
                            firstTriggerTime = firstTriggerTime.AddMonths(1);
                            int day = Math.Min(DayInterval, DateTime.DaysInMonth(firstTriggerTime.Year, firstTriggerTime.Month));
                            firstTriggerTime = firstTriggerTime.AddDays(day - firstTriggerTime.Day);
                        }
                    }
                    break;
                case Recurrence.Yearly:
                    // Moves to MonthOfYear within Time's year, forward or back; AddMonths clamps
                    // the day if the target month is shorter.
                    firstTriggerTime = firstTriggerTime.AddMonths((int)MonthOfYear - firstTriggerTime.Month);
                    if (ByPattern)
                    {
                        // Pattern: the chosen weekday occurrence in that month; if it is before
                        // Time, the same occurrence a year later.
                        firstTriggerTime = GetNthWeekdayOfMonth(firstTriggerTime, DayOfWeek, WeekOfMonth) + Time.TimeOfDay;
                        if (firstTriggerTime < Time)
                        {
                            firstTriggerTime = firstTriggerTime.AddYears(1);
                            firstTriggerTime = GetNthWeekdayOfMonth(firstTriggerTime, DayOfWeek, WeekOfMonth) + Time.TimeOfDay;
                        }
                    }
                    else
                    {
                        // Numbered: steps whole years until the moment is not before Time and the
                        // month is long enough to hold DayInterval, then sets the day.
                        while (firstTriggerTime < Time || DayInterval > DateTime.DaysInMonth(firstTriggerTime.Year, firstTriggerTime.Month))
                        {
                            firstTriggerTime = firstTriggerTime.AddYears(1);
                        }
                        // The loop has ensured the month holds at least DayInterval days, so
                        // adding the difference stays in the same month.
                        firstTriggerTime = firstTriggerTime.AddDays(DayInterval - firstTriggerTime.Day);
                    }
                    break;
            }

            return firstTriggerTime;
        }

        /// <summary>
        /// Returns midnight on the chosen occurrence of a weekday in the month of time; only its
        /// year and month are used.
        /// </summary>
        private DateTime GetNthWeekdayOfMonth(DateTime time, DayOfWeek dayOfWeek, RecurrenceWeekOfMonth weekOfMonth)
        {
            DateTime calcVal = new DateTime(time.Year, time.Month, 1);
            // Finds the first such weekday, which falls on day 1 to 7.
            while (calcVal.DayOfWeek != dayOfWeek)
            {
                calcVal = calcVal.AddDays(1);
            }
            // The last is the count of that weekday in the month, 4 or 5.
            int week = weekOfMonth == RecurrenceWeekOfMonth.Last ? (calcVal.TotalDaysInMonth() - calcVal.Day) / 7 + 1 : (int)weekOfMonth;
            // E.g. a 31-day month whose first Friday is day 3: (31 - 3) / 7 + 1 = 5, so the last
            // Friday is day 3 + 28 = 31; if the first is day 4, 27 / 7 + 1 = 4 gives day 25.
            calcVal = calcVal.AddDays((week - 1) * 7);
            return calcVal;
        }

        /// <summary>
        /// Compares hour and minute only; seconds, milliseconds, date and Kind are ignored.
        /// </summary>
        private bool MatchTime(DateTime t1, DateTime t2)
        {
             return t1.Hour == t2.Hour && t1.Minute == t2.Minute;
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Returns a new trigger built by the private copy constructor.
        /// </summary>
        public override WorkFlowTrigger Clone()
        {
            return new TimeWorkFlowTrigger(this);
        }

        /// <summary>
        /// Updates the <see cref="WorkFlowTrigger.Description"/> text, the first part of the string is the time in
        /// the system's culture configured format, followed by a human readable recurrence of the model's configured
        /// recurrence properties.
        /// </summary>
        protected override void UpdateDescription()
        {
            // Time is formatted twice, as a time and as a date, with the short formats from
            // Helpers.
            string time = Time.ToString(Helpers.GetShortTimeFormat());
            string date = Time.ToString(Helpers.GetShortDateFormat());

            switch (Recurrence)
            {
                // Unknown recurrence values leave Description as it was.
                default:
                    break;
                case Recurrence.OneOff:
                    Description = string.Format(WorkflowsRes.TimeTriggerDescOneTimeFormat, time, date);
                    break;
                case Recurrence.Daily:
                    Description = string.Format(WorkflowsRes.TimeTriggerDescDailyFormat, time, DayInterval, date);
                    break;
                case Recurrence.Weekly:
                    // With no day flagged, the list is an empty string and GetDaysOfWeekList is
                    // not called.
                    string dows = string.Empty;
                    if (DayOfWeekFlagged > 0)
                    {
                        dows = GetDaysOfWeekList(DayOfWeekFlagged);
                    }
                    Description = String.Format(WorkflowsRes.TimeTriggerDescWeeklyFormat, time, WeekInterval, dows, date);
                    break;
                case Recurrence.Monthly:
                    if (ByPattern)
                    {
                        // The week-of-month description is lower-cased; the arguments follow the
                        // placeholder order of each resource format, so reordering them changes
                        // the text.
                        Description = String.Format(WorkflowsRes.TimeTriggerDescMonthlyPatternFormat, time, WeekOfMonth.GetDescription().ToLower(),
                                                    DayOfWeek.GetDayOfWeekDescription(), MonthInterval, date);
                    }
                    else
                    {
                        Description = string.Format(WorkflowsRes.TimeTriggerDescMonthlyFormat, time, DayInterval, MonthInterval, date);
                    }
                    break;
                case Recurrence.Yearly:
                    if (ByPattern)
                    {
                        Description = string.Format(WorkflowsRes.TimeTriggerDescYearlyPatternFormat, time, YearInterval, WeekOfMonth.GetDescription().ToLower(), 
                            DayOfWeek.GetDayOfWeekDescription(), MonthOfYear.GetDescription(), date);
                    }
                    else
                    {
                        Description = string.Format(WorkflowsRes.TimeTriggerDescYearlyFormat, time, YearInterval, MonthOfYear.GetDescription(), DayInterval, date);
                    }
                    break;
            }
        }

        /// <summary>
        /// Lists the description of each enum value whose bits are all present in weekdays, in the
        /// order Enum.GetValues returns them, joined with the list separator of the localization
        /// culture.
        /// </summary>
        private string GetDaysOfWeekList(RecurrenceDayOfWeek weekdays)
        {
            List<string> days = new List<string>();
            foreach (RecurrenceDayOfWeek value in Enum.GetValues(typeof(RecurrenceDayOfWeek)))
            {
                if ((weekdays & value) != value) { continue; }
                days.Add(value.GetDescription());
            }

            return string.Join(LocalizeDictionary.Instance.Culture.TextInfo.ListSeparator, days);
        }

        /// <summary>
        /// Returns the localized Description that the setters keep current.
        /// </summary>
        public override string ToString()
        {
            return Description;
        }

        /// <summary>
        /// Writes the base data first, then each setting under the constant that the
        /// deserialization constructor's switch matches; TimeFormat is not written.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(RecurrencePropertyString, Recurrence);
            info.AddValue(DayIntervalPropertyString, DayInterval);
            info.AddValue(WeekIntervalPropertyString, WeekInterval);
            info.AddValue(MonthIntervalPropertyString, MonthInterval);
            info.AddValue(YearIntervalPropertyString, YearInterval);
            info.AddValue(DayOfWeekFlaggedPropertyString, DayOfWeekFlagged);
            info.AddValue(DayOfWeekPropertyString, DayOfWeek);
            info.AddValue(WeekOfMonthPropertyString, WeekOfMonth);
            info.AddValue(MonthOfYearPropertyString, MonthOfYear);
            info.AddValue(ByPatternPropertyString, ByPattern);
            info.AddValue(TimePropertyString, Time);
        }
        #endregion
    }
}
