using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Data;
using VelleNix;
using LORRIRIA.Properties;
using MTCommon.Extensions;

namespace LORRIRIA
{
    public sealed partial class StartDateToStringMultiConverter : IMultiValueConverter
    {
        /// <summary>
        /// A private store for a singleton instance of StartDateToStringMultiConverter.  
        /// </summary>
        static readonly StartDateToStringMultiConverter instance = new StartDateToStringMultiConverter();
        /// <summary>
        /// Returns a <see cref="StartDateToStringMultiConverter"/> Singleton instance
        /// </summary>
        public static StartDateToStringMultiConverter Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Converts a <see cref="DateTime"/> to a string.
        /// </summary>
        /// <param name="values">The values produced by the binding sources.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted <see cref="string"/> value
        /// </returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture) 
        {
            // Empty text rather than an exception while any binding source is missing or not yet
            // of the expected type.
            if (values.Length < 2)
            {
                return string.Empty;
            }

            // First object is the Device.
            var device = values[0] as Device;
            if (device == null)
            {
                return string.Empty;
            }

            // Second object should be the DateTime.
            if (!(values[1] is DateTime))
            {
                return string.Empty;
            }

            var dateTime = (DateTime)values[1];

            // Breaks into an attached debugger to flag a time with no zone; at run time without a
            // debugger, formatting continues unchanged.
            if (dateTime.Kind == DateTimeKind.Unspecified)
            {
                if (Debugger.IsAttached)
                {
                    Debugger.Break();
                }
            }

            // Either sentinel counts as "no start time set"; both sides are compared in UTC, so a
            // local or unspecified value is shifted by the machine's offset before the check.
            if (dateTime.ToUniversalTime() == VelleNix.Extensions.MTEPOCH || dateTime.ToUniversalTime() == DateTimeExtensions.MinValueUTC)
            {
                if (device.Features.HasPushButtonStart)
                {
                    // "Unknown" only when a start could come from a pressed button that is
                    // enabled: a push-button start feature, a toggled start/stop or rising button
                    // type, and the button turned on. Any other combination means the logger
                    // cannot start by itself.
                    if ((device.Features.PushbuttonType == Device.DevicePushbuttonType.ToggledStartStop || device.Features.PushbuttonType == Device.DevicePushbuttonType.Rising) && device.IsPushbuttonEnabled)
                    {
                        return Resources.Unknown;
                    }
                }

                return Resources.Never;
            }

            // Appends the system zone abbreviation, not one derived from the value's own Kind.
            return dateTime.ToString(Helpers.GetDateTimeFormat()) + " " + MTTimeZone.GetSystemTimezoneAbbreviation();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
