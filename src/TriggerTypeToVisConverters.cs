using static VelleNix.Device;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace LORRIRIA
{
    /// <summary>
    /// Converter that determines if a trigger count is applicable to a device.
    /// See <see cref="VelleNix.Extensions"/> for the members referenced in this code
    /// </summary>
    internal sealed partial class TriggerTypeToVisConverter : IValueConverter
    {
        /// <summary>
        /// One shared instance is created eagerly. Convert keeps no state, so any number of
        /// bindings can share it.
        /// </summary>
        private static readonly TriggerTypeToVisConverter instance = new TriggerTypeToVisConverter();
        public static TriggerTypeToVisConverter Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Determines if the given object is a <see cref="TriggerFeatures"/>.
        /// If it is, returns a <see cref="Visibility.Visible"/> if the 
        /// <see cref="TriggerFeatures.HasTrigger"/> object is true AND its
        /// trigger type displays a trigger count.
        /// See <see cref="VelleNix.Extensions.DisplaysTriggerCount"/>
        /// </summary>
        /// <param name="value">The <see cref="TriggerFeatures"/> of a device.</param>
        /// <param name="targetType">Type of thing to convert to.</param>
        /// <param name="parameter">Optional parameter.</param>
        /// <param name="culture">Culture to use.</param>
        /// <returns><see cref="Visibility.Visible"/> or <see cref="Visibility.Collapsed"/></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            TriggerFeatures triggerFeatures = default(TriggerFeatures);
            // The conditions short-circuit left to right, so HasTrigger and TriggerType are only
            // read once the cast succeeded. A null value or any type other than TriggerFeatures
            // collapses the element instead of throwing.
            if (null == (triggerFeatures = value as TriggerFeatures)
                || !triggerFeatures.HasTrigger
                || false == VelleNix.Extensions.DisplaysTriggerCount(triggerFeatures.TriggerType))
            {
                // Collapsed rather than Hidden, so the element also gives up its layout space when
                // no trigger count applies.
                return Visibility.Collapsed;
            }

            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Converter that determines if a trigger count is applicable to a device.
    /// See <see cref="VelleNix.Extensions"/> for the members referenced in this code
    /// </summary>
    internal sealed partial class TriggerTypeToOppositeVisConverter : IValueConverter
    {
        private static readonly TriggerTypeToOppositeVisConverter instance = new TriggerTypeToOppositeVisConverter();
        /// <summary>
        /// Exposed for bindings that reference the converter through x:Static rather than declaring
        /// a resource.
        /// </summary>
        public static TriggerTypeToOppositeVisConverter Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Determines if the given object is a <see cref="TriggerFeatures"/>.
        /// If it is, returns a <see cref="Visibility.Collapsed"/> if the 
        /// <see cref="TriggerFeatures.HasTrigger"/> object is true AND its
        /// trigger type displays a trigger count; otherwise <see cref="Visibility.Visible"/>.
        /// See <see cref="VelleNix.Extensions.DisplaysTriggerCount"/>
        /// </summary>
        /// <param name="value">The <see cref="TriggerFeatures"/> of a device.</param>
        /// <param name="targetType">Type of thing to convert to.</param>
        /// <param name="parameter">Optional parameter.</param>
        /// <param name="culture">Culture to use.</param>
        /// <returns><see cref="Visibility.Visible"/> or <see cref="Visibility.Collapsed"/></returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            TriggerFeatures triggerFeatures = default(TriggerFeatures);
            // Same test as TriggerTypeToVisConverter with the results swapped, so the two
            // converters always give opposite visibility for the same input. Keep both conditions
            // in step when either one changes.
            if (null == (triggerFeatures = value as TriggerFeatures)
                || !triggerFeatures.HasTrigger
                || false == VelleNix.Extensions.DisplaysTriggerCount(triggerFeatures.TriggerType))
            {
                // Unlike the other converter, a null or non-TriggerFeatures value makes the
                // element visible here.
                return Visibility.Visible;
            }

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
