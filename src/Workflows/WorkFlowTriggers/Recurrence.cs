using System;

namespace LORRIRIA.Workflows.WorkFlowTriggers
{
    /// <summary>
    /// How often a time trigger fires.
    /// </summary>
    public enum Recurrence
    {
        OneOff,
        Daily,
        Weekly,
        Monthly,
        Yearly
    }

    /// <summary>
    /// The weekdays a weekly trigger fires on, one bit each, Monday first.
    /// </summary>
    [Flags]
    public enum RecurrenceDayOfWeek
    {
        Monday = 1,
        Tuesday = 2,
        Wednesday = 4,
        Thursday = 8,
        Friday = 16,
        Saturday = 32,
        Sunday = 64
    }

    /// <summary>
    /// Which of a month's weekdays of one name: the first to the fourth, or the last.
    /// </summary>
    public enum RecurrenceWeekOfMonth
    {
        First = 1,
        Second,
        Third,
        Fourth,
        Last
    }

    /// <summary>
    /// The months, numbered 1 to 12 as DateTime.Month.
    /// </summary>
    public enum RecurrenceMonthOfYear
    {
        January = 1,
        February,
        March,
        April,
        May,
        June,
        July,
        August,
        September,
        October,
        November,
        December
    }
}
