using System;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    /// <summary>
    /// The base of statistics measured in time.
    /// </summary>
    [Serializable]
    public abstract class DurationStatistic : Statistic
    {
        /// <summary>
        /// The time from the first to the last reading of the set; zero for an empty set.
        /// </summary>
        public static TimeSpan GetDuration(ClippedDatasetVM set)
        {
            if (set.Values.Count == 0)
                return TimeSpan.Zero;

            var time = set.ViewState.Time;
            return time[set.EndIndex - 1].ToUniversalTime() - time[set.StartIndex].ToUniversalTime();
        }
    }
}
