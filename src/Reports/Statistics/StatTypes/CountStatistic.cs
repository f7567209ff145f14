/*
 * Reports how many values lie in a clipped dataset, returned as a raw integer rather than a
 * formatted string.
 */
namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [System.Serializable()]
    public class CountStatistic : Statistic
    {
        protected override string NameResource
        {
            get
            {
                return Properties.StatisticsRes.CountStatistic;
            }
        }

        protected override string DescriptionResource
        {
            get
            {
                return Properties.StatisticsRes.CountStatisticDescription;
            }
        }

        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            // An empty set gives 0, not the no-data text the other statistics return. appendUnit
            // is ignored.
            return set.Values.Count;
        }
    }
}
