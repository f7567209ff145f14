using System;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    /// <summary>
    /// The time from the first reading of the set to the first one that reaches the threshold.
    /// </summary>
    [Serializable()]
    public abstract class TimeToThresholdStatistic : SingleUnitDoubleStatistic
    {
        protected abstract bool IsThresholdReached(double value, double threshold);

        /// <summary>
        /// A TimeSpan, zero when the first reading already reaches the threshold; the no-data text
        /// for an empty set, a threshold never reached, or a unit that does not convert to the
        /// series' unit.
        /// </summary>
        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            double? threshold = GetThreshold(set.ViewState.Unit);
            if (set.Values.Count == 0 || threshold == null)
                return Properties.StatisticsRes.NoDataFormat;

            var time = set.ViewState.Time;
            for (int i = 0; i < set.Values.Count; i++)
            {
                if (IsThresholdReached(set.Values[i].Value, threshold.Value))
                    return time[set.StartIndex + i].ToUniversalTime() - time[set.StartIndex].ToUniversalTime();
            }

            return Properties.StatisticsRes.NoDataFormat;
        }
    }
}
