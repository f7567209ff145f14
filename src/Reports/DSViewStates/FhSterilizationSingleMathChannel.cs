/*
 * A serializable subclass shaped like the Fd channel: its overrides supply only a title and
 * constant parameters, and only Tref and ZValue differ from that variant.
 */
using System;


namespace LORRIRIA.Reports.DSViewStates
{
    [Serializable]
    public class FhSterilizationSingleMathChannel : SterilizationSingleMathChannel
    {
        public FhSterilizationSingleMathChannel()
        {
        }

        protected FhSterilizationSingleMathChannel(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        
        protected override void SetTitle()
        {
            Title = "Fh";
        }

        /// <summary>
        /// Tmin and trefSeconds keep the same values as the Fd variant.
        /// </summary>
        protected override void InitializeSterilizationValues()
        {
            this.Tmin = 100;
            this.Tref = 170;
            this.ZValue = 20;

            this.trefSeconds = 60;
        }
    }
}
