// Stand-in for the common library's date extensions: the members the program calls.
using System;
using System.Globalization;

namespace MTCommon.Extensions
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// DateTime.MinValue marked as UTC: the "not set" time.
        /// </summary>
        public static readonly DateTime MinValueUTC = DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc);

        /// <summary>Whether the whole days between the two dates are a multiple of the interval.</summary>
        public static bool IsMultipleOfDays(this DateTime date, DateTime other, int interval)
        {
            return ((int)(date.Date - other.Date).TotalDays).Mod(interval) == 0;
        }

        /// <summary>Calendar months from other to date: 3 from 30 January to 1 April.</summary>
        public static int MonthDiff(this DateTime date, DateTime other)
        {
            return (date.Year - other.Year) * 12 + date.Month - other.Month;
        }

        /// <summary>The remainder taken towards negative infinity, so never negative for a positive divisor.</summary>
        public static int Mod(this int value, int divisor)
        {
            return (value % divisor + divisor) % divisor;
        }

        /// <summary>The first day of the date's week in the current culture, at the same time of day.</summary>
        public static DateTime StartOfWeek(this DateTime date)
        {
            int days = ((int)date.DayOfWeek - (int)CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek + 7) % 7;
            return date.AddDays(-days);
        }

        public static int DayOfMonth(this DateTime date)
        {
            return date.Day;
        }

        public static int TotalDaysInMonth(this DateTime date)
        {
            return DateTime.DaysInMonth(date.Year, date.Month);
        }

        /// <summary>Whether the date falls in the current week (weeks start as the current culture starts them).</summary>
        public static bool IsDuringThisWeek(this DateTime date)
        {
            DateTime start = DateTime.Now.StartOfWeek().Date;
            return date >= start && date < start.AddDays(7);
        }

        /// <summary>Whether the date falls in the week before the current one.</summary>
        public static bool IsDuringLastWeek(this DateTime date)
        {
            DateTime start = DateTime.Now.StartOfWeek().Date.AddDays(-7);
            return date >= start && date < start.AddDays(7);
        }
    }
}
