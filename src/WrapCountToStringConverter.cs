using System;
using System.Globalization;
using System.Windows.Data;

namespace LORRIRIA
{
    /// <summary>
    /// Converts a device's wrap count to its text: one wrap has its own text, other counts fill a
    /// format.
    /// </summary>
    internal sealed class WrapCountToStringConverter : IValueConverter
    {
        public static readonly WrapCountToStringConverter Instance = new WrapCountToStringConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int wraps = System.Convert.ToInt32(value, culture);
            return wraps == 1 ? Properties.Resources.WrapSingle : string.Format(culture, Properties.Resources.WrapsMultiFormat, wraps);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
