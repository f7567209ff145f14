/*
 * Computes a math channel's value as the largest of its inputs, and gives a localized description.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
using LORRIRIA.Properties;

namespace LORRIRIA.Reports.DSViewStates
{
    [System.Serializable]
    public class DSViewStateMaxChannel : DSViewStateMultiMathChannel
    {
        public DSViewStateMaxChannel()
        {
        }

        protected DSViewStateMaxChannel(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public override string Description
        {
            get { return MathChannelRes.MaxChannelDesc; }
        }

        /// <summary>
        /// Example: values 3, 9, 1 give 9. An empty list makes LINQ Max throw
        /// InvalidOperationException.
        /// </summary>
        protected override double DoCalculation(IList<double> values)
        {
            return values.Max();
        }
    }
}
