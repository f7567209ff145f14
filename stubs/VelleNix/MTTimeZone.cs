// Stand-in for the device library's time zone helper.
using System;
using System.Linq;

namespace VelleNix
{
    public static class MTTimeZone
    {
        /// <summary>
        /// The local zone's abbreviation now: the initials of its standard or daylight name, such
        /// as "CET" for Central European Time.
        /// </summary>
        public static string GetSystemTimezoneAbbreviation()
        {
            TimeZoneInfo zone = TimeZoneInfo.Local;
            string name = zone.IsDaylightSavingTime(DateTime.Now) ? zone.DaylightName : zone.StandardName;
            return new string(name.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(w => w[0]).ToArray());
        }
    }
}
