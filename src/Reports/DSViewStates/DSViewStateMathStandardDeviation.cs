using System.Collections.Generic;
using System.Xml.Serialization;
using MTCommon.Extensions;
using LORRIRIA.Properties;

namespace LORRIRIA.Reports.DSViewStates
{
    [System.Serializable]
    public class DSViewStateMathStandardDeviation : DSViewStateMultiMathChannel
    {
        public override string Description
        {
            get { return MathChannelRes.StandardDeviationChannelDesc; }
        }

        protected override double DoCalculation(IList<double> values)
        {
            // StandardDeviation comes from the MTCommon extensions; its handling of an empty or
            // single-value list is defined there.
            return values.StandardDeviation();
        }
    }
}
