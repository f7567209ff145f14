/*
 * Formats a DateTime as date and time text using Helpers.GetDateTimeFormat, with DateTime.MinValue
 * shown as a fixed resolved string; one-way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace LORRIRIA
{
    public sealed class DateToStringConverter : IValueConverter
    {
        private static readonly DateToStringConverter instance = new DateToStringConverter();
        public static DateToStringConverter Instance
        {
            get { return instance; }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unboxing cast throws for null or for values that are not DateTime.
            var dateTime = (DateTime)value;
            // DateTime.MinValue is treated as no date and gets the fixed string, not a formatted
            // value.
            return dateTime == DateTime.MinValue ? StringResolver.A(-1284917848) : dateTime.ToString(Helpers.GetDateTimeFormat());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
