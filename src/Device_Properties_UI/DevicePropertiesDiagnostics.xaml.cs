/*
 * Backs a diagnostics view: a button copies the view's model and configuration text to the
 * clipboard. The converter turns a bound device into one of two resource messages, depending on
 * whether all its linearisation coefficients are zero. The converter is shared through a single
 * lazily created instance.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VelleNix;
using VelleNix.Configuration;
using LORRIRIA.Properties;
using System.Linq;
using System.Windows.Data;

namespace LORRIRIA.Device_Properties_UI
{
    /// <summary>
    /// Interaction logic for DevicePropertiesDiagnostics.xaml
    /// </summary>
    public partial class DevicePropertiesDiagnostics : UserControl
    {
        public DevicePropertiesDiagnostics()
        {
            InitializeComponent();
        }

        private void btnCopyDebug_Click(object sender, RoutedEventArgs e)
        {
            // The two text blocks are joined with a bare carriage return. The pasted text has the
            // model section first, then the configuration section.
            Clipboard.SetText(txtModelInfo.Text + "\r" + txtConfigInfo.Text);
        }
    }

    [ValueConversion(typeof(Device), typeof(string))]
    public sealed class CoefficientsConverter : IValueConverter
    {
        static CoefficientsConverter instance;
        public static CoefficientsConverter Instance
        {
            get
            {
                // Created on first access and reused afterwards.
                if (instance == null) instance = new CoefficientsConverter();
                return instance;
            }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null, or any value that doesn't implement the interface, yields an empty string, so
            // the binding shows nothing.
            IPressureLinearisationDevice device = value as IPressureLinearisationDevice;
            if (device == null)
                return string.Empty;

            Pressure140LinearisationConfigParameter.LinearisationCoefficients coefficients = device.LinearisationCoefficients;
            // The zero message is chosen only if every coefficient equals 0. For example, {0,0,0}
            // gives CoefficientsZero, while {0,1.5,0} gives CoefficientsNonZero. An empty set also
            // gives the zero message, because All returns true.
            if (coefficients.All(d => d == 0))
            {
                return DevicePropertiesDiagnosticsRes.CoefficientsZero;
            }
            else
            {
                return DevicePropertiesDiagnosticsRes.CoefficientsNonZero;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // The conversion is one-way, so a binding that writes back throws.
            throw new NotSupportedException();
        }
    }
}
