/*
 * Rounds a bound number to the nearest multiple of a step and formats the result. The value, the
 * step and a composite format string come from the first three bound values, and conversion runs
 * one way only.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace LORRIRIA
{
    public sealed class RoundDisplayValueConverter : IMultiValueConverter
    {
        private static readonly RoundDisplayValueConverter instance = new RoundDisplayValueConverter();

        public static RoundDisplayValueConverter Instance
        {
            get { return instance; }
        }

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double val;
            // Parsing uses the current culture, not the culture argument. If the value or the step
            // fails to parse, the first value is returned unchanged.
            if (!double.TryParse(values[0].ToString(), out val))
                return values[0];

            double round;
            if (!double.TryParse(values[1].ToString(), out round))
                return values[0];

            // For example, 7.3 with a step of 0.5 gives 14.6, which rounds to 15, so 7.5.
            // Math.Round sends midpoints to even, so 7.25 gives 7.0.
            return string.Format(values[2].ToString(), (Math.Round(val / round) * round));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
