// Stand-in for the localization library's dictionary: the program reads only the culture it shows
// its text in.
using System.Globalization;

namespace WPFLocalizeExtension.Engine
{
    public class LocalizeDictionary
    {
        private LocalizeDictionary()
        {
            Culture = CultureInfo.CurrentUICulture;
        }

        public static LocalizeDictionary Instance { get; } = new LocalizeDictionary();

        /// <summary>
        /// The culture of the program's text; the UI culture the program started in until set.
        /// </summary>
        public CultureInfo Culture { get; set; }
    }
}
