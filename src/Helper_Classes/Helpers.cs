using System;
using System.Diagnostics;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;
using LORRIRIA.Properties;

namespace LORRIRIA
{
    /// <summary>
    /// Shared helpers: the date and time formats chosen in the settings, WPF lookups and small
    /// system calls. It stands in the LORRIRIA namespace so that every part of the program finds
    /// it by its bare name.
    /// </summary>
    public static class Helpers
    {
        public static string GetShortDateFormat()
        {
            return CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
        }

        public static string GetShortTimeFormat()
        {
            return Settings.Default.Time24Hour ? "HH:mm" : "h:mm tt";
        }

        public static string GetTimeFormat()
        {
            return Settings.Default.Time24Hour ? "HH:mm:ss" : "h:mm:ss tt";
        }

        public static string GetDateTimeFormat()
        {
            return GetShortDateFormat() + " " + GetTimeFormat();
        }

        /// <summary>
        /// The nearest ancestor of the given type in the visual tree, or null.
        /// </summary>
        public static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parent = VisualTreeHelper.GetParent(child);
            while (parent != null && !(parent is T))
                parent = VisualTreeHelper.GetParent(parent);
            return parent as T;
        }

        public static void OpenBrowser(string url)
        {
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }

        /// <summary>
        /// Loads an icon decoded at the given pixel size.
        /// </summary>
        public static ImageSource GetAutoSizeIcon(Uri iconUri, int size)
        {
            var image = new BitmapImage();
            image.BeginInit();
            image.UriSource = iconUri;
            image.DecodePixelWidth = size;
            image.DecodePixelHeight = size;
            image.EndInit();
            return image;
        }

        /// <summary>
        /// Runs a long piece of work while the wait cursor is shown.
        /// </summary>
        public static void DisplayLoadingScreen(Action work)
        {
            Cursor previous = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                work();
            }
            finally
            {
                Mouse.OverrideCursor = previous;
            }
        }

        /// <summary>
        /// Reads a value below HKEY_LOCAL_MACHINE; false when the key or value is missing or of
        /// another type.
        /// </summary>
        public static bool TryGetHKLMValue<T>(string keyName, string valueName, out T value)
        {
            value = default(T);
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(keyName))
            {
                object raw = key == null ? null : key.GetValue(valueName);
                if (!(raw is T))
                    return false;
                value = (T)raw;
                return true;
            }
        }

        /// <summary>
        /// Whether this computer is joined to a network domain, that is, sits in a managed internal
        /// network rather than standing alone.
        /// </summary>
        public static bool IsNetworkInternal
        {
            get { return !string.IsNullOrEmpty(IPGlobalProperties.GetIPGlobalProperties().DomainName); }
        }

        /// <summary>
        /// The day's name in the current culture.
        /// </summary>
        public static string GetDayOfWeekDescription(this DayOfWeek dayOfWeek)
        {
            return CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(dayOfWeek);
        }

        /// <summary>
        /// The message of the innermost exception.
        /// </summary>
        public static string GetInnerMessage(this Exception exception)
        {
            while (exception.InnerException != null)
                exception = exception.InnerException;
            return exception.Message;
        }
    }
}
