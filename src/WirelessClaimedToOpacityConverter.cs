/*
 * Converts a boolean "claimed" flag into an opacity for one-way WPF bindings, leaving true at full
 * opacity 1.0 and dimming false to 0.4, through one shared instance.
 */
using System;
using MTControls;
using System.Windows.Data;
using LORRIRIA;
using System.Windows;
using ActiproSoftware.Windows.Controls;
using ActiproSoftware.Windows.Controls.DataGrid;
using ActiproSoftware.Windows.Controls.Docking;
using Microsoft.Win32;


namespace LORRIRIA{
    public sealed partial class WirelessClaimedToOpacityConverter : IValueConverter
    {
        private static readonly WirelessClaimedToOpacityConverter instance = new WirelessClaimedToOpacityConverter(); 

        public static WirelessClaimedToOpacityConverter Instance => instance;
        
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double opacity = 1.0;
            // The unboxing cast throws if the bound value is null or not a bool, so the source
            // must always supply a bool.
            bool claimed = (bool)value;
            if (!claimed)
            {
                opacity=0.4;
            }
            return opacity;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way conversion exists, so two-way bindings through this converter fail on
            // write-back.
            throw new NotSupportedException();
        }
    }
}
