using System;

namespace LORRIRIA.Reports.Grid
{
    /// <summary>
    /// A grid report row: a time and the reading of each series at that time.
    /// </summary>
    public class MelbeMexGridRow : MTGridRow
    {
        public MelbeMexGridRow(DateTime time, DBox[] values)
        {
            Time = time;
            Values = values;
        }

        /// <summary>
        /// One entry per series of the report, in its order; null where the series has no reading.
        /// </summary>
        public DBox[] Values { get; private set; }
    }
}
