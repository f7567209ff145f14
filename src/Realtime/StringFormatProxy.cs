/*
 * Keeps the read-only Result string equal to Format applied to Value and recomputes it whenever
 * either input changes, so that XAML can bind to Result. As a Freezable it can sit in resources
 * and still take part in binding.
 */
using System.Windows;

namespace LORRIRIA.Realtime
{
    /// <summary>
    /// A XAML resource that formats a bound value with a format string, for texts whose format
    /// comes from resources.
    /// </summary>
    public class StringFormatProxy : Freezable
    {
        /// <summary>
        /// The default "{0}" shows the value's plain text. Format and Value share OnChanged, so a
        /// change to either one refreshes Result.
        /// </summary>
        public static readonly DependencyProperty FormatProperty =
            DependencyProperty.Register("Format", typeof(string), typeof(StringFormatProxy), new PropertyMetadata("{0}", OnChanged));

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(object), typeof(StringFormatProxy), new PropertyMetadata(null, OnChanged));

        /// <summary>
        /// Result is registered read-only, so only code holding this key, which is only this class,
        /// can set it.
        /// </summary>
        private static readonly DependencyPropertyKey ResultPropertyKey =
            DependencyProperty.RegisterReadOnly("Result", typeof(string), typeof(StringFormatProxy), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty ResultProperty = ResultPropertyKey.DependencyProperty;

        public string Format
        {
            get { return (string)GetValue(FormatProperty); }
            set { SetValue(FormatProperty, value); }
        }

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public string Result
        {
            get { return (string)GetValue(ResultProperty); }
        }

        /// <summary>
        /// Result keeps its empty default until Format or Value first changes. A null Format falls
        /// back to "{0}", and a null Value formats as empty text. For example, Format "{0:F1} kg"
        /// with Value 2.36 gives "2.4 kg".
        /// </summary>
        private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var proxy = (StringFormatProxy)d;
            proxy.SetValue(ResultPropertyKey, string.Format(proxy.Format ?? "{0}", proxy.Value));
        }

        /// <summary>
        /// Freezable creates clones through this method, so it returns a blank instance of this
        /// type.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new StringFormatProxy();
        }
    }
}
