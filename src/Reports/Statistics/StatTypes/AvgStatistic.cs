/*
 * Reports the arithmetic mean of the values in a clipped dataset, formatted through the dataset's
 * view state.
 */
using System.Linq;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [System.Serializable()]
	public class AvgStatistic : Statistic
	{        
        protected override string NameResource
		{
			get
            {
                return Properties.StatisticsRes.AvgStatistic;
            }
		}

        protected override string DescriptionResource
		{
			get
			{
                return Properties.StatisticsRes.AvgStatisticDescription;
			}
		}

        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            // Average throws on an empty sequence, so the empty case returns the no-data text
            // instead.
            if (set.Values.Count == 0)
                return Properties.StatisticsRes.NoDataFormat;

            return FormatDouble(set.ViewState, set.Values.Average(a => a.Value), appendUnit); 
        }
    }
}
