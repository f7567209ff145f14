/*
 * Computes a math channel's value as the spread of its inputs, largest minus smallest, and gives a
 * localized description; DoCalculation receives the value list.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
using LORRIRIA.Properties;

namespace LORRIRIA.Reports.DSViewStates
{
    [System.Serializable]
    public class DSViewStateMathDelta : DSViewStateMultiMathChannel
    {
        public DSViewStateMathDelta()
        {
        }

        protected DSViewStateMathDelta(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public override string Description
        {
            get { return MathChannelRes.DeltaChannelDesc; }
        }

        /// <summary>
        /// Example: values 2, 7, 4 give 7 - 2 = 5. An empty list makes LINQ Max throw
        /// InvalidOperationException.
        /// </summary>
        protected override double DoCalculation(IList<double> values)
        {
            return values.Max() - values.Min();
        }
    }
}
