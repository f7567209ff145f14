/*
 * Checks how graph series are scaled and sliced. DatasetNormalisedView objects built on one
 * GraphDatasetNormaliser share a single GainOffset when their units are of one family. That scale
 * is recomputed when a view is disposed. SplitDatasetDataSource shows a slice of shared value and
 * time lists as points, and follows the lists while its end is open.
 */
using System;
using System.Collections.Generic;
using LORRIRIA.Reports.Graph;
using VelleNix.Units;
using Xunit;

namespace LORRIRIA.Tests
{
    public class GraphTests
    {
        // Graph lines, axes and the scale dialog's view models hold chart types, which need WPF
        // and do not load under Mono; they are followed through the code.

        private static readonly DateTime T0 = new DateTime(2026, 3, 1, 8, 0, 0, DateTimeKind.Utc);

        [Fact]
        public void SeriesOfOneUnitFamilyShareOneScaleOverTheirJointRange()
        {
            var normaliser = new GraphDatasetNormaliser(null);
            var first = new DatasetNormalisedView(TestSeries.Of(T0, TemperatureC.Instance, 60, 0, 10).WithResolution(0.1), normaliser);
            var second = new DatasetNormalisedView(TestSeries.Of(T0, TemperatureC.Instance, 60, 5, 30).WithResolution(0.01), normaliser);

            // The joint range 0 to 30 gives gain 1/30 and offset 0, so 30 normalises to 1 and 0.5
            // denormalises to 15.
            Assert.Same(first.GainOffset, second.GainOffset);
            Assert.Equal(1.0 / 30, first.GainOffset.Gain, 12);
            Assert.Equal(0, first.GainOffset.Offset);
            Assert.Equal(1, second.GainOffset.Normalise(30), 12);
            Assert.Equal(15, second.GainOffset.Denormalise(0.5), 12);
            // The shared scale takes the finer of the two resolutions, 0.01 against 0.1.
            Assert.Equal(0.01, second.GainOffset.Resolution);

            // Without the second series the scale spans the first alone.
            second.Dispose();
            // The range shrinks to 0..10, so the gain becomes 0.1 and the first view's reading of
            // 10 normalises to 1.
            Assert.Equal(0.1, first.GainOffset.Gain, 12);
            Assert.Equal(1, first[1], 12);
        }

        [Fact]
        public void AFlatSeriesGetsGainOne()
        {
            // A series whose readings are all 20 has no spread. The expected gain is 1, and 20
            // normalises to 0.
            var view = new DatasetNormalisedView(TestSeries.Of(T0, TemperatureC.Instance, 60, 20, 20).WithResolution(0.1), new GraphDatasetNormaliser(null));

            Assert.Equal(1, view.GainOffset.Gain);
            Assert.Equal(0, view.GainOffset.Normalise(20));
        }

        [Fact]
        public void ASplitSeriesMapsItsPointsOntoItsSegment()
        {
            var values = new List<double> { 0, 1, 2, 3, 4, 5, 6, 7, 8 };
            var start = new DateTime(2026, 3, 1, 8, 0, 0, DateTimeKind.Utc);
            var times = new List<DateTime>();
            for (int i = 0; i < values.Count; i++)
                times.Add(start.AddMinutes(i));

            // The slice covers indices 4 to 7 inclusive: four points, with Y taken from values and
            // X the tick count of the matching time. Index 4 of the slice is therefore out of
            // range.
            var closed = new DataGraphProvider.SplitDatasetDataSource(values, times, 4, 7);
            Assert.Equal(4, closed.Length);
            Assert.Equal(4, closed[0].Y);
            Assert.Equal(times[7].Ticks, (long)closed[3].X);
            Assert.Throws<IndexOutOfRangeException>(() => closed[4]);

            // With no end index the slice runs to the end of the lists: indices 6, 7 and 8 now,
            // and the appended 9 later.
            var open = new DataGraphProvider.SplitDatasetDataSource(values, times, 6);
            Assert.Equal(3, open.Length);
            values.Add(9);
            times.Add(start.AddMinutes(9));
            Assert.Equal(4, open.Length);
            Assert.Equal(9, open[3].Y);

            // Freezing ends the segment at the last reading.
            open.FreezeEndPoint();
            Assert.Equal(4, open.Length);
        }
    }
}
