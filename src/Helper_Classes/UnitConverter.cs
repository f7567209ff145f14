using System.Linq;
using VelleNix.Channels;
using VelleNix.Units;

namespace LORRIRIA
{
    /// <summary>
    /// Picks the unit a channel's readings are shown in.
    /// </summary>
    public static class UnitConverter
    {
        /// <summary>
        /// The channel's custom (engineering) unit when useCustomUnit is set and its sensor unit
        /// has one; else, when convertToPrefUnits is set, the first unit of the display unit's type
        /// in Preferences.Units that the display unit converts to; else the display unit.
        /// </summary>
        public static Unit GetPreferenceUnit(Channel chan, bool convertToPrefUnits, bool useCustomUnit)
        {
            // A custom unit is the user's own scaling of the sensor unit, so it is shown as it is
            // and never replaced by a preferred unit.
            if (useCustomUnit)
            {
                Unit custom = chan.SensorUnit.EngineeringConversions.FirstOrDefault();
                if (custom != null)
                    return custom;
            }

            Unit unit = chan.DisplayUnit;
            if (convertToPrefUnits && unit != null)
            {
                UnitGroup group = Preferences.Units.FirstOrDefault(a => a.Type == unit.Type);
                Unit preferred = group == null ? null : group.Subitems.FirstOrDefault(a => a.Base == unit.Base);
                if (preferred != null)
                    return preferred;
            }
            return unit;
        }
    }
}
