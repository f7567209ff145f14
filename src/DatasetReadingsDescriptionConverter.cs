/*
 * Turns a dataset preview view model into a one-line description: the readings count, then the
 * trigger count when there is at least one trigger. The trigger count uses a singular or plural
 * resource format and is placed between two resolved strings.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using LORRIRIA.DirectoryClasses;

namespace LORRIRIA
{
    internal sealed class DatasetReadingsDescriptionConverter : IValueConverter
    {
        /// <summary>
        /// One shared instance, since the converter keeps no state.
        /// </summary>
        private static readonly DatasetReadingsDescriptionConverter instance = new DatasetReadingsDescriptionConverter();

        public static DatasetReadingsDescriptionConverter Instance
        {
            get { return instance; }
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DatasetPreviewViewModel previewViewModel = value as DatasetPreviewViewModel;
            if (previewViewModel == null)
            {
                // Any other value, including null, converts to null.
                return null;
            }
            string description = previewViewModel.Readings.ToString();
            // Example: with Triggers 3, the plural format is used; with 1, the singular; with 0 or
            // less, only the readings count is returned.
            if (previewViewModel.Triggers > 1L)
                description = description + StringResolver.A(-1284925300) + string.Format(Properties.Resources.TriggersNumFormat, previewViewModel.Triggers) + StringResolver.A(-1284925285);
            else if (previewViewModel.Triggers == 1L)
                description = description + StringResolver.A(-1284925300) + string.Format(Properties.Resources.TriggerNumFormat, previewViewModel.Triggers) + StringResolver.A(-1284925285);
            return description;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only; converting back always throws.
            throw new NotSupportedException();
        }
    }
}
