/*
 * Formats a DateTime as a time string using the format from Helpers.GetTimeFormat; one-way only.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace LORRIRIA
{
	public sealed class DateTimeToLongTimeConverter : IValueConverter
	{
		private static readonly DateTimeToLongTimeConverter instance = new DateTimeToLongTimeConverter();
		public static DateTimeToLongTimeConverter Instance
		{
			get { return instance; }
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Values that are not DateTime, including null, are returned unchanged.
			if (!(value is DateTime)) return value;

			DateTime dateTime = (DateTime) value;
			return dateTime.ToString(Helpers.GetTimeFormat());
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Converting back always throws.
			throw new NotSupportedException();
		}
	}
}
