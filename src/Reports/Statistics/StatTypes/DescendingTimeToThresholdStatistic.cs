/*
 * A time-to-threshold statistic that counts the threshold as reached once a value falls to it or
 * below it. The base class measures the time, and this class supplies only the comparison, the
 * resource strings and cloning.
 */
namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [System.Serializable()]
    public sealed class DescendingTimeToThresholdStatistic : TimeToThresholdStatistic
    {       
        protected override string NameResource
		{
			get
            {
                return Properties.StatisticsRes.DescendingTimeToThresholdStatistic;
            }
		}
        
        protected override string FormattedNameResource
        {
            get
            {
                return Properties.StatisticsRes.DescendingTimeToThresholdStatisticFormat;
            }
        }

        protected override string DescriptionResource
        {
            get
            {
                return Properties.StatisticsRes.DescendingTimeToThresholdStatisticDescription;
            }
        }

		protected override bool IsThresholdReached(double value, double threshold)
		{
            // The comparison is inclusive. With a threshold of 50, a value of 50.0 returns true,
            // and so does 49.
            return (value <= threshold);
		}

        /// <summary>
        /// Copies only Threshold and Unit into a fresh instance.
        /// </summary>
        public override object Clone()
        {
            var clone = new DescendingTimeToThresholdStatistic();
            clone.Threshold = Threshold;
            clone.Unit = this.Unit;

            return clone;
        }
    }
}
