using VelleNix;
using System;
using System.Globalization;
using System.Windows.Data;

namespace LORRIRIA
{
    /// <summary>
    /// An IValueConverter for converting a Device to next due date the device should be calibrated on
    /// Device: the VelleNix.Device, not null
    /// string: the Calibration Due Date in the short date format
    /// </summary>
    internal sealed partial class DeviceToNextCalDueDateStringConverter : IValueConverter
    {
        public static DeviceToNextCalDueDateStringConverter Instance { get { return instance; } }
        private static readonly DeviceToNextCalDueDateStringConverter instance = new DeviceToNextCalDueDateStringConverter();

        /// <summary>
        /// Converts a VelleNix.Device to its Calibration Due Date
        /// </summary>
        /// <param name="value">The VelleNix.Device, not null</param>
        /// <param name="targetType">Currently unused</param>
        /// <param name="parameter">Currently unused</param>
        /// <param name="culture">Currently unused</param>
        /// <returns>The Calibration Due Date in the short date format</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return Properties.Strings.Strings.DeviceInformation_NotApplicable;

            Device d = (Device)value;

            if (!d.Features.RequiresCalibration)
                return Properties.Strings.Strings.DeviceInformation_NotApplicable;

            DateTime calDate = d.CalibrationDate;

            // As for the calibration date: the epoch or MinValueUTC, compared in UTC, means no
            // calibration was recorded, so calibration is required.
            if (calDate.ToUniversalTime() == VelleNix.Extensions.MTEPOCH || calDate.ToUniversalTime() == MTCommon.Extensions.DateTimeExtensions.MinValueUTC)
                return Properties.Resources.Required;

            // The due date is one calendar year after calibration. For example, 15 March 2020
            // gives 15 March 2021, and 29 February rolls back to 28 February.
            return calDate.AddYears(1).ToString(Helpers.GetShortDateFormat());
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
