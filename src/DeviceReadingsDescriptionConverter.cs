using VelleNix;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using WPFLocalizeExtension.Engine;

namespace LORRIRIA
{
    /// <summary>
    /// An IMultiValueConverter for converting a Device to the Device Readings description string
    /// Device: the VelleNix.Device, not null
    /// parameter: a bool indicating whether to include the count of wraps in the description
    /// string: the description
    /// </summary>
    internal sealed partial class DeviceReadingsDescriptionConverter : IMultiValueConverter
    {
        public static DeviceReadingsDescriptionConverter Instance { get { return instance; } }
        private static readonly DeviceReadingsDescriptionConverter instance = new DeviceReadingsDescriptionConverter();

        /// <summary>
        /// Converts a VelleNix.Device to a Readings description string
        /// </summary>
        /// <param name="values">[0]: the VelleNix.Device to convert</param>
        /// <param name="targetType">Currently unused</param>
        /// <param name="parameter">Whether to include the count of wraps, true if not given</param>
        /// <param name="culture">Currently unused</param>
        /// <returns>The description, or null if there is no device</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            Device device = null;
            if (values.Length == 0) return null;

            // Anything that is not a Device, or a device whose IsMine() is false, yields null
            // instead of a description.
            if ((device = values[0] as Device) == null || !device.IsMine()) return null;

            bool includeWraps;
            // The parameter is parsed from its string form. Null or any text other than
            // "true"/"false" (case-insensitive) falls back to including wraps.
            if (!Boolean.TryParse(parameter == null ? null : parameter.ToString(), out includeWraps))
                includeWraps = true;

            List<string> additions = new List<string>();

            int readings = device.Readings;
            int triggers = device.TriggerCount;
            int wraps = device.Wraps;
            // The singular format is used only when there is exactly one trigger. Zero uses the
            // plural.
            string triggerCount = triggers == 1 ? string.Format(Properties.Resources.TriggerNumFormat, triggers) : string.Format(Properties.Resources.TriggersNumFormat, triggers);
            string wrapCount = wraps == 1 ? Properties.Resources.WrapSingle : string.Format(Properties.Resources.WrapsMultiFormat, wraps);

            //Set first substring depending on if the device implements a Trigger, and if the Trigger displaqys the number of triggers
            string readingsDescription;
            // If the trigger type displays its count, the trigger count replaces the reading count
            // as the main text. Otherwise readings lead and triggers are appended only when
            // nonzero.
            if (!device.Features.TriggerFeatures.HasTrigger || !device.Features.TriggerFeatures.TriggerType.DisplaysTriggerCount())
            {
                readingsDescription = readings.ToString();
                if (triggers > 0)
                    additions.Add(triggerCount);
            }
            else
            {
                readingsDescription = triggerCount;
            }

            if (includeWraps && wraps > 0)
                additions.Add(wrapCount);

            //If there are more substrings, they will be added as parenthetical statements separated by the list separator and a space
            if (ListHelper.ListAny(additions))
            {
                // The separator comes from the LocalizeDictionary culture, not the culture
                // argument. For example, 120 readings, 2 triggers and 1 wrap with "," give "120
                // (<triggers>, <wrap>)".
                string separator = LocalizeDictionary.Instance.Culture.TextInfo.ListSeparator + " ";
                readingsDescription += " (" + string.Join(separator, additions) + ")";
            }

            return readingsDescription;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
