using System.Globalization;

namespace LORRIRIA.Printing
{
    /// <summary>
    /// Converts print lengths between device-independent units (1/96 inch) and the units shown to
    /// the user: millimetres where the region is metric, otherwise inches.
    /// </summary>
    public static class DisplayUnitConverter
    {
        private static double UnitsPerDisplayUnit
        {
            get { return RegionInfo.CurrentRegion.IsMetric ? 96 / 25.4 : 96; }
        }

        public static string UnitText
        {
            get { return RegionInfo.CurrentRegion.IsMetric ? "mm" : "in"; }
        }

        public static double Convert(double deviceIndependentUnits)
        {
            return deviceIndependentUnits / UnitsPerDisplayUnit;
        }

        public static double ConvertBack(double displayUnits)
        {
            return displayUnits * UnitsPerDisplayUnit;
        }
    }
}
