using System;
using System.Windows.Data;

namespace LORRIRIA
{
    /// <summary>
    /// This converter is used to test the value of a flag when bounding a flag enum 
    /// as the IsChecked of the menu items generated in a DynamicMenu
    /// </summary>
    /// <seealso cref="System.Windows.Data.IValueConverter" />
    internal sealed class FlagTestToBoolConverter : IValueConverter
    {
        /// <summary>
        /// Holds the last value seen by Convert, so ConvertBack depends on Convert having run first
        /// with the current value. One instance shared by several bindings shares this field.
        /// </summary>
        private int iOriginalFlag;

        /// <summary>
        /// Returns true if the ConverterParameter flag is set 
        /// </summary>
        /// <param name="value">The bound flag value</param>
        /// <param name="targetType">Not used</param>
        /// <param name="parameter">The flag to test against</param>
        /// <param name="culture">Not used</param>
        /// <returns>The boolean result of the test</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var flag = System.Convert.ToInt32(parameter);
            iOriginalFlag = System.Convert.ToInt32(value);

            // True if any bit of the parameter is set; for example, value 5 with flag 4 gives
            // true.
            return (iOriginalFlag & flag) != 0;
        }

        /// <summary>
        /// Toggles the ConverterParameter flag in the last bound flag value
        /// </summary>
        /// <param name="modifiedFlag">Not used</param>
        /// <param name="targetType">Not used</param>
        /// <param name="parameter">The flag to toggle</param>
        /// <param name="culture">Not used</param>
        /// <returns>The modified flag</returns>
        public object ConvertBack(object modifiedFlag, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int changedMember = System.Convert.ToInt32(parameter);
            // Toggles instead of reading modifiedFlag; for example, 5 with flag 4 gives 1.
            iOriginalFlag = iOriginalFlag ^ changedMember; 
            return iOriginalFlag;
        }
    }
}
