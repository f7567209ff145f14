/*
 * Specializes the base sterilization math channel only through two overrides that supply a display
 * title and constant parameters; it declares no fields of its own.
 */
using System;


namespace LORRIRIA.Reports.DSViewStates
{
    [Serializable]
    public class FdSterilizationSingleMathChannel : SterilizationSingleMathChannel
    { 
        public FdSterilizationSingleMathChannel()
        {
        }

        /// <summary>
        /// The runtime calls this constructor on deserialization; with no state of its own, the
        /// class leaves all restoring to the base.
        /// </summary>
        protected FdSterilizationSingleMathChannel(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        protected override void SetTitle()
        {
            Title = "Fd";
        }

        protected override void InitializeSterilizationValues()
        {
            this.Tmin = 100;
            this.Tref = 250;
            this.ZValue = 46.4;
            this.trefSeconds = 60;
        }
    }
}
