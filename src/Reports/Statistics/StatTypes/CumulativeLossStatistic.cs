/*
 * Adds up every downward step between consecutive values of a clipped dataset, ignores rises, and
 * formats the total through the dataset's view state.
 */
using System.Linq;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    [System.Serializable()]
    public class CumulativeLossStatistic : Statistic
    {
        protected override string NameResource
        {
            get
            {
                return Properties.StatisticsRes.CumulativeLossStatistic;
            }
        }

        protected override string DescriptionResource
        {
            get
            {
                return Properties.StatisticsRes.CumulativeLossStatisticDescription;
            }
        }

        public override object GetResult(ClippedDatasetVM set, bool appendUnit)
        {
            if (set.Values.Count == 0)
                return Properties.StatisticsRes.NoDataFormat;

            // Seeding prevVal with the first value makes the first iteration a zero step, so the
            // loop can run over every value.
            double prevVal = set.Values[0].Value;
            double loss = 0;
            foreach (double val in set.Values.Select(a => a.Value))
            {
                // Negative steps are added as they are, so the result is zero or below. For 10,
                // 15, 12, 20, 14 the loss is −3 + −6 = −9.
                if ((val - prevVal) < 0)
                    loss += (val - prevVal);

                prevVal = val;
            }

            return FormatDouble(set.ViewState, loss, appendUnit);
        }
    }
}
