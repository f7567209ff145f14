// Stand-in for the controls library's binding helpers: a binding in the user's culture and a
// converter giving a brush's colour at a set opacity.
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace MTControls
{
    /// <summary>A binding that converts in the current culture rather than the XAML language.</summary>
    public class CultureAwareBinding : Binding
    {
        public CultureAwareBinding(string path) : base(path)
        {
            ConverterCulture = CultureInfo.CurrentCulture;
        }
    }

    public sealed class BrushToOpaqueBrushConverter : IValueConverter
    {
        public static BrushToOpaqueBrushConverter Instance { get; } = new BrushToOpaqueBrushConverter();

        /// <summary>A brush of the colour of a solid brush at the opacity given as the parameter.</summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var brush = value as SolidColorBrush;
            if (brush == null)
                return value;
            return new SolidColorBrush(brush.Color) { Opacity = System.Convert.ToDouble(parameter, CultureInfo.InvariantCulture) };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
