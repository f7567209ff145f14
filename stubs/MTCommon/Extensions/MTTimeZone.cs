// Stand-in for the common library's time zone helper: the short name of this machine's zone.
using System;
using System.Linq;

namespace MTCommon.Extensions
{
    public static class MTTimeZone
    {
        /// <summary>
        /// The initials of the local zone's name for the current time, such as "EST" for
        /// "Eastern Standard Time"; a name without spaces (like "UTC") is kept as it is.
        /// </summary>
        public static string GetSystemTimezoneAbbreviation()
        {
            TimeZoneInfo zone = TimeZoneInfo.Local;
            string name = zone.IsDaylightSavingTime(DateTime.Now) ? zone.DaylightName : zone.StandardName;
            string[] words = name.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            return words.Length > 1 ? new string(words.Select(w => w[0]).ToArray()) : name;
        }
    }
}
