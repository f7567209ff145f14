/*
 * Turns a bound channel, plus an optional engineering-unit status, into the unit label a WPF
 * multi-binding displays. The converter parameter must parse as a boolean that selects
 * preference-unit conversion. Any missing or unusable input yields an empty string.
 */
using System;
using System.Windows.Data;
using VelleNix.Channels;
using VelleNix.Configuration;

namespace LORRIRIA
{
    public sealed partial class UnitToPrefUnitLabelConverter : IMultiValueConverter
    {
        /// <summary>
        /// One stateless shared instance, reached through Instance, lets every binding reuse the
        /// same converter.
        /// </summary>
        private static readonly UnitToPrefUnitLabelConverter instance = new UnitToPrefUnitLabelConverter();

        public static UnitToPrefUnitLabelConverter Instance
        {
            get { return instance; }
        }

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Channel chan = null;
            if (null == values[0])
                return string.Empty;
            else
                chan = values[0] as Channel;

            bool convertToPrefUnits = false;
            bool useCustomUnit = false;
            if (values.Length >= 2)
            {
                // If the second value is absent, null or another type, useCustomUnit stays false.
                if (null != values[1] && (values[1] is EngineeringUnitStatus))
                    useCustomUnit = (values[1] as EngineeringUnitStatus).Enabled;
            }

            // A parameter like "True" or "false" parses, but "1" or "yes" fails and gives an empty
            // label.
            if (null == chan || null == parameter || false == bool.TryParse(parameter.ToString(), out convertToPrefUnits))
            {
                return string.Empty;
            }

            var unitForMeasurement = UnitConverter.GetPreferenceUnit(chan, convertToPrefUnits, useCustomUnit);
            if (null == unitForMeasurement)
            {
                return string.Empty;
            }
            return unitForMeasurement.Label;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Labels cannot be turned back into channels, so bindings must be one-way.
            throw new NotSupportedException();
        }
    }
}
