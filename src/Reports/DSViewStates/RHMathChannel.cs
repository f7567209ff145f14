/*
 * Exposes relative humidity as a math channel derived from humidity ratio. The base class supplies
 * the humidity ratio, dry-bulb temperature and pressure, and ConvertFromHumidityRatio turns them
 * into percent RH, converting further when another unit is chosen. The unit in use decides the
 * displayed precision. Unit changes go through UpdateUnit, which accepts a unit only if
 * ValidateUnit allows it, and it always keeps the RH unit as the view base.
 */
using System;

namespace LORRIRIA.Reports.DSViewStates
{
    [Serializable]
    public class RHMathChannel : HumidityRatioMathChannel
    {
        /// <summary>
        /// Reference unit for validation and conversion; also the starting value for both
        /// ViewBaseUnit and Unit.
        /// </summary>
        private readonly VelleNix.Units.Unit _defaultUnit = VelleNix.Units.HumidityRH.Instance;

        public RHMathChannel()
        {
            Title = VelleNix.Properties.UnitsRes.RelativeHumidityDesc;
            ViewBaseUnit = this._defaultUnit;
            Unit = this._defaultUnit;
            // Runs after Unit is assigned, because the precision comes from that unit's
            // RoundDigits.
            UpdatePrecisionResolution();
        }

        protected RHMathChannel(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        public override string Description
        {
            get { return LORRIRIA.Properties.MathChannelRes.RHChannelDesc; }
        }

        protected override void UpdatePrecisionResolution()
        {
            // With no unit, the display falls back to 2 decimal digits.
            int newPrecision = Unit == null ? 2 : Unit.RoundDigits;
            var res = new ViewStateBase.PrecisionResolution(newPrecision);

            Precision = res.Precision;
            Resolution = res.Resolution;
        }

        protected override bool ValidateUnit(VelleNix.Units.Unit newUnit)
        {
            // Accepts the RH unit's own type, or any type the RH unit can convert to; a null unit
            // is always rejected.
            return newUnit != null && (newUnit.Type == this._defaultUnit.Type ? true : this._defaultUnit.ConversionTypes.Contains(newUnit.Type));
        }

        protected override bool UpdateUnit(VelleNix.Units.Unit baseUnit, VelleNix.Units.Unit viewUnit)
        {
            // The view base is reset to RH on every call, whatever baseUnit is passed in.
            ViewBaseUnit = _defaultUnit;
            // Returns false both for a rejected unit and for the unit already in use, so the
            // caller cannot tell these two cases apart.
            bool changed = this.ValidateUnit(viewUnit) && viewUnit != this.Unit;
            if (changed)
            {
                Unit = viewUnit;
            }
            return changed;
        }

        protected override double ConvertFromHumidityRatio(double humidityRatio, double dryBulbTemperatureCelsius, double wetBulbTemperatureCelsius, double pressurePascals)
        {
            // The calculator returns a fraction, so multiplying by 100 gives percent; for example
            // 0.45 becomes 45.
            double rhValue = _calc.GetRelHumFromHumRatio(dryBulbTemperatureCelsius, humidityRatio, pressurePascals) * 100.0;
            if (this.Unit != this._defaultUnit)
            {
                // Other humidity units depend on temperature, so the dry-bulb value is passed in
                // °C as the reference for the conversion.
                rhValue = this._defaultUnit.Convert(rhValue, this.Unit, dryBulbTemperatureCelsius, VelleNix.Units.TemperatureC.Instance);
            }
            return rhValue;
        }
    }
}
