/*
 * Computes a math channel's value by subtracting the second input from the first, caps the inputs
 * at two, and gives a localized description.
 */
using System.Collections.Generic;
using LORRIRIA.Properties;

namespace LORRIRIA.Reports.DSViewStates
{
    [System.Serializable]
    public class DSViewStateSubChannel : DSViewStateMultiMathChannel
    {
        public DSViewStateSubChannel()
        {
        }

        protected DSViewStateSubChannel(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public override string Description
        {
            get { return MathChannelRes.SubtractionChannelDesc; }
        }

        /// <summary>
        /// Two is the most the subtraction below can use, since it reads only values[0] and
        /// values[1].
        /// </summary>
        public override int MaxAllowedChannels
        {
            get { return 2; }
        }

        protected override double DoCalculation(IList<double> values)
        {
            // A single value is returned unchanged. Two values 10 and 4 give 6. The list must hold
            // at least one value, because values[0] is always read.
            return values.Count == 1 ? values[0] : values[0] - values[1];
        }
    }
}
