using System;
using System.Collections.Generic;
using System.Windows;

namespace LORRIRIA.Reports.Graph
{
    public partial class DataGraphProvider
    {
        /// <summary>
        /// The point of a reading as plotted: its UTC time in ticks and its normalised value.
        /// </summary>
        internal Point GetReadingPoint(int index)
        {
            return new Point(View.Time[index].ToUniversalTime().Ticks, NormalisedReadings[index]);
        }

        public partial class DigitalDataSource
        {
            public partial class DigitalEnumerator
            {
                internal DigitalEnumerator(IList<double> values, IList<DateTime> times) : base(values, times)
                {
                }
            }
        }

        public partial class EventDataSource
        {
            public partial class EventEnumerator
            {
                internal EventEnumerator(IList<double> values, IList<DateTime> times) : base(values, times)
                {
                }
            }
        }

        public partial class SplitDatasetDataSource
        {
            /// <summary>
            /// The open last segment: it runs from the start to the last reading, however many
            /// readings are added.
            /// </summary>
            public SplitDatasetDataSource(IList<double> values, IList<DateTime> times, int startPoint) : base(values, times)
            {
                _startPoint = startPoint;
                ToEnd = true;
            }
        }
    }
}
