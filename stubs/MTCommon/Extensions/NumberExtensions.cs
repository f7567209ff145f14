// Stand-in for the common library's number and time extensions: the members the program calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace MTCommon
{
    public static class DoubleExtensions
    {
        /// <summary>
        /// The number of decimal places a value needs, up to 15: 0.01 gives 2, 0.5 gives 1, 3 gives 0.
        /// </summary>
        public static int GetPrecision(this double value)
        {
            int precision = 0;
            value = Math.Abs(value);
            while (precision < 15 && Math.Abs(value - Math.Round(value)) > 1e-9 * Math.Max(1, value))
            {
                value *= 10;
                precision++;
            }
            return precision;
        }
    }
}

namespace MTCommon.Extensions
{
    public static class NumberExtensions
    {
        /// <summary>
        /// A time stored as the binary form of a UTC time, in local time.
        /// </summary>
        public static DateTime FromUTCBinary(this long value)
        {
            return DateTime.SpecifyKind(DateTime.FromBinary(value), DateTimeKind.Utc).ToLocalTime();
        }

        /// <summary>
        /// The sample standard deviation (divided by n - 1); 0 for fewer than two values.
        /// </summary>
        public static double StandardDeviation(this IEnumerable<double> values)
        {
            var list = values.ToList();
            if (list.Count < 2)
                return 0;
            double mean = list.Average();
            return Math.Sqrt(list.Sum(v => (v - mean) * (v - mean)) / (list.Count - 1));
        }

        /// <summary>
        /// The value kept within minimum and maximum.
        /// </summary>
        public static double Clamp(this double value, double minimum, double maximum)
        {
            return Math.Max(minimum, Math.Min(maximum, value));
        }
    }
}
