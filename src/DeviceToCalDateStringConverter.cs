using VelleNix;
using System;
using System.Globalization;
using System.Windows.Data;
using MTCommon.Extensions;

namespace LORRIRIA
{
    /// <summary>
    /// An IValueConverter for converting a Device to its Calibration Date
    /// Device: the VelleNix.Device, not null
    /// string: the Calibration Date in the short date format
    /// </summary>
    internal sealed partial class DeviceToCalDateStringConverter : IValueConverter
    {
        public static DeviceToCalDateStringConverter Instance { get { return instance; } }
        private static readonly DeviceToCalDateStringConverter instance = new DeviceToCalDateStringConverter();

        /// <summary>
        /// Converts a VelleNix.Device to its Calibration Date
        /// </summary>
        /// <param name="value">The VelleNix.Device, not null</param>
        /// <param name="targetType">Currently unused</param>
        /// <param name="parameter">Currently unused</param>
        /// <param name="culture">Currently unused</param>
        /// <returns>The Calibration Date in the short date format</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return Properties.Strings.Strings.DeviceInformation_NotApplicable;

            // This direct cast throws for any value that is neither null nor a Device.
            Device d = (Device)value;

            if (!d.Features.RequiresCalibration)
                return Properties.Strings.Strings.DeviceInformation_NotApplicable;

            DateTime calDate = d.CalibrationDate;

            // Both the epoch and MinValueUTC mean no calibration was recorded. Each is compared
            // after conversion to UTC.
            if (calDate.ToUniversalTime() == VelleNix.Extensions.MTEPOCH || calDate.ToUniversalTime() == DateTimeExtensions.MinValueUTC)
                return Properties.Resources.Never;

            // The date is formatted as stored, with no conversion to local time.
            return calDate.ToString(Helpers.GetShortDateFormat());
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
