/*
 * Computes statistics over small in-memory TestSeries and asserts the results. The series pass
 * through ClippedDatasetVM, which applies a DateRangeViewModel only while the range is Visible,
 * and through StatisticsGridRow, which keeps one result per statistic. With the unit flag false,
 * numeric results come back as strings, which Num parses. Counts and time spans come back as their
 * own types, and a set with no data gives StatisticsRes.NoDataFormat.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using LORRIRIA.Reports;
using LORRIRIA.Reports.Alarms;
using LORRIRIA.Reports.DSViewStates;
using LORRIRIA.Reports.Statistics;
using LORRIRIA.Reports.Statistics.StatTypes;
using VelleNix.Units;
using Xunit;
using static VelleNix.Device;

namespace LORRIRIA.Tests
{
    public class StatisticsTests
    {
        private static readonly DateTime T0 = new DateTime(2026, 5, 4, 10, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// A default DateRangeViewModel is not visible, so the whole series is used.
        /// </summary>
        private static ClippedDatasetVM Whole(TestSeries series)
        {
            return new ClippedDatasetVM(series, new DateRangeViewModel());
        }

        /// <summary>
        /// Numeric statistics return formatted strings; parsing them lets the tests compare
        /// numbers.
        /// </summary>
        private static double Num(object result)
        {
            return double.Parse((string)result);
        }

        [Fact]
        public void AverageCountDeltaGainAndLoss()
        {
            // Values 1, 4, 2, 5 at one-minute steps: the average is 12 / 4 = 3, the delta is 5 - 1
            // = 4, the gains are +3 and +3 for 6, and the only loss is -2.
            var set = Whole(TestSeries.Of(T0, TemperatureC.Instance, 60, 1, 4, 2, 5));

            Assert.Equal(3, Num(new AvgStatistic().GetResult(set, false)));
            // Count returns a number, not a string, so it is compared without Num.
            Assert.Equal(4, new CountStatistic().GetResult(set, false));
            Assert.Equal(4, Num(new DeltaStatistic().GetResult(set, false)));
            Assert.Equal(6, Num(new CumulativeGainStatistic().GetResult(set, false)));
            Assert.Equal(-2, Num(new CumulativeLossStatistic().GetResult(set, false)));
            // With the unit flag set, the result ends with a space and the unit label.
            Assert.EndsWith(" " + TemperatureC.Instance.Label, (string)new AvgStatistic().GetResult(set, true));
        }

        [Fact]
        public void DateRange_ClipsTheSeries_AndAnEmptyRangeGivesNoData()
        {
            // Times 10:00, 10:05, 10:10, 10:15 with range 10:03-10:10 keep the middle two.
            var series = TestSeries.Of(T0, TemperatureC.Instance, 300, 1, 4, 2, 5);
            // The range is not visible yet, so the clipped set still holds all 4 values.
            var range = new DateRangeViewModel { StartDate = T0.AddMinutes(3), EndDate = T0.AddMinutes(10) };
            var set = new ClippedDatasetVM(series, range);
            Assert.Equal(4, set.Values.Count);

            range.Visible = true;
            // Once visible, the indices cover the readings at 10:05 and 10:10; EndIndex 3 is one
            // past the last kept reading.
            Assert.Equal(1, set.StartIndex);
            Assert.Equal(3, set.EndIndex);
            // Over the kept values 4 and 2, the average is 3 and the delta is 2 - 4 = -2.
            Assert.Equal(3, Num(new AvgStatistic().GetResult(set, false)));
            Assert.Equal(-2, Num(new DeltaStatistic().GetResult(set, false)));

            // A range lying wholly after the data leaves no readings, so every listed statistic
            // reports no data.
            range.StartDate = T0.AddHours(1);
            range.EndDate = T0.AddHours(2);
            Assert.Equal(0, new CountStatistic().GetResult(set, false));
            foreach (Statistic stat in new Statistic[] { new AvgStatistic(), new DeltaStatistic(), new CumulativeGainStatistic(),
                new CumulativeLossStatistic(), new ChangeOverTimeStatistic(), new A0Statistic(), new AscendingTimeToThresholdStatistic() })
                Assert.Equal(Properties.StatisticsRes.NoDataFormat, stat.GetResult(set, false));
        }

        [Fact]
        public void ChangeOverTime_ByEndPointsAndByLeastSquares()
        {
            // The first reading lies outside the range. The rest rise 0, 2, 2, 6 over 0, 60, 120,
            // 180 s: the end points give 6 per 3 minutes, the fit (mean x 90 s, mean y 2.5) gives
            // 540 / 18000 = 0.03 per second.
            var series = TestSeries.Of(T0, TemperatureC.Instance, 60, 100, 0, 2, 2, 6);
            // A start 30 s after T0 drops the first reading, 100.
            var set = new ClippedDatasetVM(series, new DateRangeViewModel { StartDate = T0.AddSeconds(30), EndDate = T0.AddHours(1), Visible = true });
            var stat = new ChangeOverTimeStatistic { TimeDuration = Duration.Minute };

            // The end points rise 6 over 180 s, which is 2 per minute; the least-squares slope of
            // 0.03 per second is 1.8 per minute.
            Assert.Equal(2, Num(stat.GetResult(set, false)));
            stat.LineFitMethod = LineFitMethod.LeastSquares;
            Assert.Equal(1.8, Num(stat.GetResult(set, false)));

            double m, b;
            // The points (0 s, 1), (1 s, 3), (2 s, 5) lie exactly on y = 2x + 1.
            ChangeOverTimeStatistic.LeastSquaresFitLinear(new[] { T0, T0.AddSeconds(1), T0.AddSeconds(2) },
                new[] { new DBox(1), new DBox(3), new DBox(5) }, 0, out m, out b);
            Assert.Equal(2, m, 9);
            Assert.Equal(1, b, 9);
        }

        [Fact]
        public void GridRow_ResultsFollowTheRangeAndTheSettings()
        {
            var range = new DateRangeViewModel { StartDate = T0.AddMinutes(3), EndDate = T0.AddMinutes(10) };
            var threshold = new AscendingTimeToThresholdStatistic { Threshold = 4 };
            var count = new CountStatistic();
            var row = new StatisticsGridRow(TestSeries.Of(T0, TemperatureC.Instance, 300, 1, 4, 2, 5), range, new Statistic[] { count, threshold });

            // Before the range is visible, all 4 readings count, and 4 is first reached at the
            // second reading, 300 s in.
            Assert.Equal(4, row.Stats[count.UniqueName].Result);
            Assert.Equal(TimeSpan.FromMinutes(5), row.Stats[threshold.UniqueName].Result);
            range.Visible = true;
            // Making the range visible changes the row's results without rebuilding the row.
            Assert.Equal(2, row.Stats[count.UniqueName].Result);
            threshold.Threshold = 2;
            // Inside the range the first reading, 4, already meets threshold 2, so the time is
            // zero: it is measured from the first reading of the clipped set.
            Assert.Equal(TimeSpan.Zero, row.Stats[threshold.UniqueName].Result);
        }

        [Fact]
        public void GridRow_StatisticAddedShowsItsValue_AndOnceRemovedNoLongerFollowsItsSettings()
        {
            var row = new StatisticsGridRow(TestSeries.Of(T0, TemperatureC.Instance, 60, 1, 4, 2), new DateRangeViewModel(), new Statistic[0]);
            var threshold = new AscendingTimeToThresholdStatistic { Threshold = 4 };

            // Adding a statistic to the row computes its result at once: 4 is reached at the
            // second reading, 60 s in.
            row.Add(threshold);
            var result = row.Stats[threshold.UniqueName];
            Assert.Equal(TimeSpan.FromMinutes(1), result.Result);

            row.Remove(threshold);
            Assert.False(row.Stats.ContainsKey(threshold.UniqueName));
            threshold.Threshold = 1;
            // The removed result keeps its last value and no longer follows the statistic's
            // settings.
            Assert.Equal(TimeSpan.FromMinutes(1), result.Result);
        }

        [Fact]
        public void TimeToThreshold_RisingAndFalling_AndNeverReached()
        {
            var rising = Whole(TestSeries.Of(T0, TemperatureC.Instance, 60, 1, 2, 3, 4));
            var falling = Whole(TestSeries.Of(T0, TemperatureC.Instance, 60, 5, 4, 3, 2));

            // Threshold 3 is reached by the third reading, 2 minutes in; falling to 2 takes the
            // fourth reading, 3 minutes in.
            Assert.Equal(TimeSpan.FromMinutes(2), new AscendingTimeToThresholdStatistic { Threshold = 3 }.GetResult(rising, false));
            Assert.Equal(TimeSpan.FromMinutes(3), new DescendingTimeToThresholdStatistic { Threshold = 2 }.GetResult(falling, false));
            // A threshold the series never reaches gives no data.
            Assert.Equal(Properties.StatisticsRes.NoDataFormat, new AscendingTimeToThresholdStatistic { Threshold = 10 }.GetResult(rising, false));
            // A descending threshold on a rising series is never crossed either.
            Assert.Equal(Properties.StatisticsRes.NoDataFormat, new DescendingTimeToThresholdStatistic { Threshold = 0 }.GetResult(rising, false));
        }

        [Fact]
        public void A0_SumsLethalityAboveTmin()
        {
            // Intervals of 60 s at 60 (below Tmin 65), 80 and 90 °C add 0 + 60 + 600.
            var set = Whole(TestSeries.Of(T0, TemperatureC.Instance, 60, 60, 80, 90, 90));
            Assert.Equal(660, Num(new A0Statistic().GetResult(set, false)));

            // The same run read in °F gives the same lethality; a non-temperature series gives none.
            var fahrenheit = Whole(TestSeries.Of(T0, TemperatureF.Instance, 60, 140, 176, 194, 194));
            Assert.Equal(660, Num(new A0Statistic().GetResult(fahrenheit, false)));
            // A series whose unit is not a temperature yields no data for A0.
            Assert.Equal(Properties.StatisticsRes.NoDataFormat, new A0Statistic().GetResult(Whole(TestSeries.Of(T0, None.Instance, 60, 80, 90)), false));
        }
    }
}
