/*
 * A time-to-threshold statistic that counts the threshold as reached once a value rises to it or
 * above it. The base class measures the time, and this class supplies only the comparison, the
 * resource strings and cloning.
 */
namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [System.Serializable()]
	public sealed class AscendingTimeToThresholdStatistic : TimeToThresholdStatistic
	{        
        protected override string NameResource
		{
			get
            {
                return Properties.StatisticsRes.AscendingTimeToThresholdStatistic;
            }
		}

        protected override string FormattedNameResource
        {
            get
            {
                return Properties.StatisticsRes.AscendingTimeToThresholdStatisticFormat;
            }
        }

        protected override string DescriptionResource
        {
            get
            {
                return Properties.StatisticsRes.AscendingTimeToThresholdStatisticDescription;
            }
        }

		/// <summary>
		/// The comparison is inclusive. With a threshold of 50, a value of 50.0 returns true, and
		/// so does 51.
		/// </summary>
		protected override bool IsThresholdReached(double value, double threshold)
		{
            return (value >= threshold);
		}

        /// <summary>
        /// Copies only Threshold and Unit into a fresh instance.
        /// </summary>
        public override object Clone()
        {
            var clone = new AscendingTimeToThresholdStatistic();
            clone.Threshold = Threshold;
            clone.Unit = this.Unit;

            return clone;
        }
    }
}
