/*
 * A single-channel sterilization calculation set up for pasteurization. It keeps the base class's
 * behaviour and overrides only the title, description, result unit and starting constants.
 */
using VelleNix.Units;
using System;

namespace LORRIRIA.Reports.DSViewStates
{
    [Serializable]
    public class PasteurizationSingleMathChannel : SterilizationSingleMathChannel
    {
        /// <summary>
        /// Allows creation without arguments, which the reflection-built template list relies on.
        /// </summary>
        public PasteurizationSingleMathChannel()
        {
        }

        /// <summary>
        /// Lets the base class restore its serialized state.
        /// </summary>
        protected PasteurizationSingleMathChannel(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public override string Description
        {
            get
            {
                return LORRIRIA.Properties.StatisticsRes.CalculatesPasteurizationUnits;
            }
        }

        protected override void SetTitle()
        {
            Title = LORRIRIA.Properties.StatisticsRes.PasteurizationName;
        }

        /// <summary>
        /// Replaces the base class's starting constants; the calculation that uses them stays in
        /// SterilizationSingleMathChannel.
        /// </summary>
        protected override void InitializeSterilizationValues()
        {
            Tmin = 50;
            Tref = 60;
            ZValue = 7;
            trefSeconds = 60;
        }

        protected override Unit GetUnit()
        {
            return PasteurizationUnits.Instance;
        }
    }
}
