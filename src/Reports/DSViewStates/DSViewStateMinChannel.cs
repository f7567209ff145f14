/*
 * Computes a math channel's value as the smallest of its inputs, and gives a localized
 * description.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
using LORRIRIA.Properties;

namespace LORRIRIA.Reports.DSViewStates
{
    [System.Serializable]
    public class DSViewStateMinChannel : DSViewStateMultiMathChannel
    {
        public DSViewStateMinChannel()
        {
        }

        protected DSViewStateMinChannel(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public override string Description
        {
            get { return MathChannelRes.MinChannelDesc; }
        }

        /// <summary>
        /// Example: values 3, 9, 1 give 1. An empty list makes LINQ Min throw
        /// InvalidOperationException.
        /// </summary>
        protected override double DoCalculation(IList<double> values)
        {
            return values.Min();
        }
    }
}
