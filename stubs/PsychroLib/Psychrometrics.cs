// Stand-in for the psychrometrics library: the calculator the program calls, worked from the
// moist-air equations of the ASHRAE Handbook - Fundamentals (2017), chapter 1, in SI units.
using System;

namespace PsychroLib
{
    public enum UnitSystem
    {
        IP,
        SI
    }

    /// <summary>
    /// Temperatures in °C, pressures in Pa, humidity ratios in kg of water per kg of dry air and
    /// relative humidity as a fraction (0..1). Only SI is worked here.
    /// </summary>
    public class Psychrometrics
    {
        // Ratio of the molar masses of water vapour and dry air (eq. 20).
        private const double MolarMassRatio = 0.621945;

        public Psychrometrics(UnitSystem unitSystem)
        {
            if (unitSystem != UnitSystem.SI)
                throw new NotSupportedException("Only SI units are worked in this stand-in.");
        }

        /// <summary>Saturation pressure of water vapour over ice below 0 °C, over water above (eqs. 5 and 6).</summary>
        public double GetSatVapPres(double tDryBulb)
        {
            double t = tDryBulb + 273.15;
            double ln = tDryBulb < 0
                ? -5.6745359e3 / t + 6.3925247 - 9.677843e-3 * t + 6.2215701e-7 * t * t + 2.0747825e-9 * t * t * t - 9.484024e-13 * t * t * t * t + 4.1635019 * Math.Log(t)
                : -5.8002206e3 / t + 1.3914993 - 4.8640239e-2 * t + 4.1764768e-5 * t * t - 1.4452093e-8 * t * t * t + 6.5459673 * Math.Log(t);
            return Math.Exp(ln);
        }

        /// <summary>Humidity ratio of air saturated at the given temperature (eq. 23).</summary>
        public double GetSatHumRatio(double tDryBulb, double pressure)
        {
            double pws = GetSatVapPres(tDryBulb);
            return MolarMassRatio * pws / (pressure - pws);
        }

        /// <summary>
        /// Humidity ratio from dry-bulb and wet-bulb temperatures (eq. 33 above freezing, eq. 35
        /// below); a wet bulb read above the dry bulb gives no error, and no ratio falls below 0.
        /// </summary>
        public double GetHumRatioFromTWetBulb(double tDryBulb, double tWetBulb, double pressure)
        {
            double wsStar = GetSatHumRatio(tWetBulb, pressure);
            double w = tWetBulb >= 0
                ? ((2501 - 2.326 * tWetBulb) * wsStar - 1.006 * (tDryBulb - tWetBulb)) / (2501 + 1.86 * tDryBulb - 4.186 * tWetBulb)
                : ((2830 - 0.24 * tWetBulb) * wsStar - 1.006 * (tDryBulb - tWetBulb)) / (2830 + 1.86 * tDryBulb - 2.1 * tWetBulb);
            return Math.Max(w, 0);
        }

        /// <summary>
        /// Relative humidity from the humidity ratio: the vapour pressure (eq. 20 solved for it)
        /// over the saturation pressure (eq. 24), kept within 0..1.
        /// </summary>
        public double GetRelHumFromHumRatio(double tDryBulb, double humRatio, double pressure)
        {
            double vapPres = pressure * humRatio / (MolarMassRatio + humRatio);
            return Math.Min(Math.Max(vapPres / GetSatVapPres(tDryBulb), 0), 1);
        }
    }
}
