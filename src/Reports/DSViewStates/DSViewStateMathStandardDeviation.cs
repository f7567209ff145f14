/*
 * Computes a math channel's value as the standard deviation of its inputs through an extension
 * method, and gives a localized description.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using MTCommon.Extensions;
using LORRIRIA.Properties;

namespace LORRIRIA.Reports.DSViewStates
{
    [System.Serializable]
    public class DSViewStateMathStandardDeviation : DSViewStateMultiMathChannel
    {
        public DSViewStateMathStandardDeviation()
        {
        }

        /// <summary>
        /// Deserialization constructor. The class declares no fields, so the base constructor
        /// handles all stored state.
        /// </summary>
        protected DSViewStateMathStandardDeviation(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public override string Description
        {
            get { return MathChannelRes.StandardDeviationChannelDesc; }
        }

        protected override double DoCalculation(IList<double> values)
        {
            return values.StandardDeviation();
        }
    }
}
