/*
 * Reports the net change between the first and last values of a clipped dataset, formatted through
 * the dataset's view state.
 */
using System.Linq;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [System.Serializable()]
    public class DeltaStatistic : Statistic
    {
        protected override string NameResource
        {
            get
            {
                return Properties.StatisticsRes.DeltaStatistic;
            }
        }

        protected override string DescriptionResource
        {
            get
            {
                return Properties.StatisticsRes.DeltaStatisticDescription;
            }
        }

        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            if (set.Values.Count == 0)
                return Properties.StatisticsRes.NoDataFormat;

            // Last minus first, so a falling series gives a negative result and a single value
            // gives 0. Example: 20 then 35 gives 15.
            return FormatDouble(set.ViewState, set.Values.Last().Value - set.Values.First().Value, appendUnit);
        }
    }
}
