/*
 * A multi-value converter that reports whether the device in the first binding value is
 * cloud-enabled, as decided by DeviceCloudStatus.IsCloudEnabled.
 */
using VelleNix;
using System;
using System.Globalization;
using System.Windows.Data;

namespace LORRIRIA
{
    public sealed partial class DeviceToCloudPresenceConverter : IMultiValueConverter
    {
        private static readonly DeviceToCloudPresenceConverter instance = new DeviceToCloudPresenceConverter();
        public static DeviceToCloudPresenceConverter Instance { get { return instance; } }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-Device first value yields null rather than false, so the bound target
            // gets no boolean.
            if(values[0] as Device == null)
                return null;

            return DeviceCloudStatus.IsCloudEnabled((Device) values[0]);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
