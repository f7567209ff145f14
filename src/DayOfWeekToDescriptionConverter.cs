/*
 * Maps a day-of-week value to its description through GetDayOfWeekDescription and shows anything
 * else as plain text; one-way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace LORRIRIA
{
	public sealed class DayOfWeekToDescriptionConverter : IValueConverter
	{
		private static readonly DayOfWeekToDescriptionConverter instance = new DayOfWeekToDescriptionConverter();
		public static DayOfWeekToDescriptionConverter Instance
		{
			get { return instance; }
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			DayOfWeek dayOfWeek;
			// The value goes through its string form, so a DayOfWeek, a day name or a numeric
			// string such as "3" parses; unparsable text is returned as is, and null throws.
			return !Enum.TryParse(value.ToString(), out dayOfWeek) ? value.ToString() : dayOfWeek.GetDayOfWeekDescription();
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
