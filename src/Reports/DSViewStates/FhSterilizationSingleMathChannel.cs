using System;
using MT.Common.Controls.Chart;
using MT.Common.OperationSystem;


namespace LORRIRIA.Reports.DSViewStates
{
    /// <summary>
    /// Heat lethality channel: same minimum and 60-second reference time as Fd, but reference 170
    /// and z-value 20.
    /// </summary>
    [Serializable]
    public class FhSterilizationSingleMathChannel : SterilizationSingleMathChannel
    {
        
        protected override void SetTitle()
        {
            Title = "Fh";
        }

        protected override void InitializeSterilizationValues()
        {
            this.Tmin = 100;
            this.Tref = 170;
            this.Z = 20;

            this.trefSeconds = 60;
        }
    }
}
