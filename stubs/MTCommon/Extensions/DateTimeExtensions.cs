// Stand-in for the common library's date extensions: the members the program calls.
using System;

namespace MTCommon.Extensions
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// DateTime.MinValue marked as UTC: the "not set" time.
        /// </summary>
        public static readonly DateTime MinValueUTC = DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc);
    }
}
