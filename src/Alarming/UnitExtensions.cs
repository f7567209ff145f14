using VelleNix.Units;
using System.Collections.Generic;
using System.Linq;

namespace LORRIRIA.Alarming
{
    /// <summary>
    /// Extension methods to Unit class
    /// </summary>
    public static class UnitExtensions
    {
        /// <summary>
        /// This will return the EngineeringConversions.  If there are no conversions it will return the object itself
        /// </summary>
        /// <param name="unit">The unit to find all the conversions for</param>
        /// <returns></returns>
        public static List<Unit> AllConversionsEU(this Unit unit)
        {
            // The result is never empty. A temperature sensor without conversions offers
            // Fahrenheit and Celsius. Any other sensor offers only its own unit.
            List<Unit> conversions = unit.EngineeringConversions.ToList();
            if (conversions.Count == 0)
            {
                // If a sensor doesn't have any conversion, just show its engineering unit.
                if (unit.Base == UnitBase.Temperature)
                {
                    conversions.Add(TemperatureUnit.Fahrenheit);
                    conversions.Add(TemperatureUnit.Celsius);
                }
                else
                {
                    conversions.Add(unit);
                }
            }
            return conversions;
        }
    }
}
