/*
 * Two one-way WPF value converters, each exposed as a shared singleton, treat a DateTime as "not
 * set" when its UTC form equals either MTEPOCH or MinValueUTC. The first returns that test as a
 * bool. The second returns a resource text for it, or else the formatted date followed by the
 * system time-zone abbreviation.
 */
using System;
using VelleNix;
using MTCommon.Extensions;
using System.Windows.Data;

namespace LORRIRIA
{
    public sealed class MTDateToBoolConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// The converter has no other fields, so bindings can share this one instance through
        /// Instance.
        /// </summary>
        private static readonly MTDateToBoolConverter instance = new MTDateToBoolConverter();
        public static MTDateToBoolConverter Instance { get { return instance; } }

        #region IValueConverter Members

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The unboxing cast throws for null or any non-DateTime value.
            DateTime dt = (DateTime)value;
            // ToUniversalTime treats an Unspecified value as local, so the sentinel test depends
            // on the machine's zone. The break only pauses an attached debugger and changes no
            // result.
            if (dt.Kind == DateTimeKind.Unspecified)
                if (System.Diagnostics.Debugger.IsAttached)
                    System.Diagnostics.Debugger.Break();

            // True when the instant matches either sentinel.
            return dt.ToUniversalTime() == VelleNix.Extensions.MTEPOCH || dt.ToUniversalTime() == DateTimeExtensions.MinValueUTC;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Binding back to a date is unsupported.
            throw new System.NotSupportedException();
        }

        #endregion
    }

    public sealed class MTDateToValueConverter : System.Windows.Data.IValueConverter
    {
        private static readonly MTDateToValueConverter instance = new MTDateToValueConverter();
        public static MTDateToValueConverter Instance { get { return instance; } }

        #region IValueConverter Members

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            DateTime dt = (DateTime)value;
            if (dt.Kind == DateTimeKind.Unspecified)
                if (System.Diagnostics.Debugger.IsAttached)
                    System.Diagnostics.Debugger.Break();

            // Keep this sentinel test in step with the bool converter.
            if (dt.ToUniversalTime() == VelleNix.Extensions.MTEPOCH || dt.ToUniversalTime() == DateTimeExtensions.MinValueUTC)
            {
                return Properties.Resources.Notset;
            }

            // Formats dt as given, not its UTC form, then appends a resolved string and the system
            // zone abbreviation.
            return dt.ToString(Helpers.GetDateTimeFormat()) + global::StringResolver.A(-1284925658) + MTTimeZone.GetSystemTimezoneAbbreviation();
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }

        #endregion
    }
}
