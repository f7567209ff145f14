using VelleNix;
using VelleNix.Channels;
using VelleNix.Units;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace LORRIRIA
{
    /// <summary>
    /// Determines whether a channel of a device can be toggled
    /// </summary>
    public sealed class ChannelToggleableToBooleanConverter : IMultiValueConverter
    {
        private static readonly ChannelToggleableToBooleanConverter instance = new ChannelToggleableToBooleanConverter();

        /// <summary>
        /// Gets the shared instance of the converter
        /// </summary>
        public static ChannelToggleableToBooleanConverter Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Converts a device and one of its channels into whether the channel can be toggled
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A binding that supplies too few values, or values of the wrong type, yields false,
            // so the channel stays untoggleable.
            if (values.Length < 2)
            {
                return false;
            }

            var device = values[0] as Device;
            var channel = values[1] as Channel;
            if (device == null || channel == null)
            {
                return false;
            }

            if (!channel.CanBeDisabled)
            {
                return false;
            }

            // A temperature channel can be toggled only when no channel on the device has a
            // thermocouple. Other channels depend only on CanBeDisabled.
            if (channel.SensorUnit.Type == UnitType.Temperature)
            {
                return !device.Channels.Any(c => c.HasThermocouple);
            }

            return true;
        }

        /// <summary>
        /// Converting back is not supported
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
