/*
 * Checks the math channels that derive series from datasets. These cover per-time combinations of
 * several sources, sterilization and pasteurization totals over time, a dataset series shown in
 * its display unit, and relative humidity from dry and wet bulbs. Channels are made without
 * running a constructor and filled in by reflection. Datasets come from a virtual logger whose
 * channels are replaced. Readings are also appended after a channel is attached, to check that its
 * values follow.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using LORRIRIA.Reports.DSViewStates;
using VelleNix;
using VelleNix.Channels;
using VelleNix.Units;
using Xunit;
using static VelleNix.Device;

namespace LORRIRIA.Tests
{
    public class MathChannelTests
    {
        private static readonly DateTime Start = new DateTime(2026, 3, 1, 8, 0, 0, DateTimeKind.Utc);

        // ViewStateBase() reads a setting that does not resolve under the stand-in strings, so no
        // channel constructor can run here: a channel is made without one and given the state its
        // constructors set.
        private static T Create<T>(Unit unit = null) where T : ViewStateMathChannel
        {
            // No constructor or field initializer runs, so every field stays null or zero until it
            // is set. Each collection the tested members touch is therefore set here.
            var channel = (T)FormatterServices.GetUninitializedObject(typeof(T));
            Set(channel, "_values", new Collection<DBox>());
            Set(channel, "_Datasets", new List<Dataset>());
            Set(channel, "channelIndices", new List<int>());
            Set(channel, "times", new List<DateTime>());
            Set(channel, "status", new List<ReadingStatus>());
            // A null unit falls back to None.Instance for both the base unit and the current unit.
            Set(channel, "viewBaseUnit", unit ?? None.Instance);
            Set(channel, "_currentUnit", unit ?? None.Instance);
            if (channel is SterilizationSingleMathChannel)
                Call(channel, "InitializeSterilizationValues");
            return channel;
        }

        private static void Set(object target, string field, object value)
        {
            // The loop walks up the base types because DeclaredOnly finds only fields declared on
            // that exact type. The first match, nearest the runtime type, wins.
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (info != null)
                {
                    info.SetValue(target, value);
                    return;
                }
            }
            throw new MissingFieldException(field);
        }

        private static void Call(object target, string method)
        {
            // Unlike Set, the method is looked up only on the runtime type.
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, null);
        }

        // One reading per entry of each channel, readings the given seconds apart (one minute apart
        // when none are given).
        private static Dataset Readings(Unit unit, double[][] channels, double[] seconds = null)
        {
            Device device = Device.CreateVirtualDevice(DeviceModel.DTXLoc);
            // The virtual device's own channels are replaced by one channel per array, each in the
            // given unit.
            device.Channels.Clear();
            foreach (double[] _ in channels)
                device.Channels.Add(new Channel(unit));
            // Reading i takes entry i of every array, so all arrays need the length of the first.
            // Without seconds, reading i falls 60·i seconds after Start.
            return new Dataset(device, new ReadingRateInfo(60), Enumerable.Range(0, channels[0].Length).Select(i => Reading(seconds?[i] ?? 60 * i, channels.Select(c => c[i]).ToArray())).ToList(), false);
        }

        private static ReadingValue Reading(double seconds, params double[] values)
        {
            return new ReadingValue(Start.AddSeconds(seconds), values.Select(v => new ReadingData(v, ReadingStatus.Normal)).ToArray());
        }

        private static double[] Values(ViewStateBase channel)
        {
            return channel.Values.Select(b => b.Value).ToArray();
        }

        private static void AssertValues(double[] expected, double[] actual, int precision)
        {
            Assert.Equal(expected.Length, actual.Length);
            for (int i = 0; i < expected.Length; i++)
                Assert.Equal(expected[i], actual[i], precision);
        }

        [Theory]
        [InlineData(typeof(DSViewStateMinChannel), new[] { 18.0, 22, 19, 21 })]
        [InlineData(typeof(DSViewStateMaxChannel), new[] { 20.0, 23, 25, 21 })]
        [InlineData(typeof(DSViewStateMathDelta), new[] { 2.0, 1, 6, 0 })]
        [InlineData(typeof(DSViewStateSubChannel), new[] { 2.0, -1, 6, 0 })]
        [InlineData(typeof(DSViewStateMathStandardDeviation), new[] { 1.41421, 0.70711, 4.24264, 0 })]
        public void MultiChannels_CombineTheReadingsOfEachTime(Type type, double[] expected)
        {
            // The channel type comes from the theory data, so the generic Create is closed over it
            // by reflection. Invoke needs the optional unit passed explicitly as null.
            var method = typeof(MathChannelTests).GetMethod(nameof(Create), BindingFlags.NonPublic | BindingFlags.Static).MakeGenericMethod(type);
            var channel = (DSViewStateMultiMathChannel)method.Invoke(null, new object[] { null });
            Dataset first = Readings(TemperatureC.Instance, new[] { new[] { 20.0, 22, 25 } });
            Dataset second = Readings(TemperatureC.Instance, new[] { new[] { 18.0, 23, 19 } });
            // Sources 20, 22, 25 and 18, 23, 19 give, per time: min 18, 22, 19; max 20, 23, 25;
            // absolute difference 2, 1, 6; first minus second 2, -1, 6; and sample standard
            // deviation |a−b|/√2, which is 1.41421, 0.70711, 4.24264.
            channel.AddDataset(first, 0);
            channel.AddDataset(second, 0);
            AssertValues(expected.Take(3).ToArray(), Values(channel), 4);

            // A reading added later counts once every source has it.
            first.AddReadings(new[] { Reading(180, 21) });
            Assert.Equal(3, channel.Values.Count);
            second.AddReadings(new[] { Reading(180, 21) });
            // Both sources now hold 21 at 180 s, so the fourth value is 21 for min and max and 0
            // for the others.
            AssertValues(expected, Values(channel), 4);

            Dataset humidity = Readings(HumidityRH.Instance, new[] { new[] { 50.0, 51, 52, 53 } });
            // A humidity source is refused next to the temperature sources already added.
            Assert.Throws<MathChannelException>(() => channel.AddDataset(humidity, 0));
        }

        [Fact]
        public void SubtractionChannel_TakesTwoSources()
        {
            var channel = Create<DSViewStateSubChannel>();
            channel.AddDataset(Readings(TemperatureC.Instance, new[] { new[] { 20.0 } }), 0);
            channel.AddDataset(Readings(TemperatureC.Instance, new[] { new[] { 18.0 } }), 0);
            Assert.Throws<MathChannelException>(() => channel.AddDataset(Readings(TemperatureC.Instance, new[] { new[] { 17.0 } }), 0));
        }

        [Fact]
        public void FdAndFh_UseTheirOwnReferenceAndZ()
        {
            // Fd: Tref 250, z 46.4; 203.6 is one z below.
            var fd = Create<FdSterilizationSingleMathChannel>();
            Dataset dataset = Readings(TemperatureC.Instance, new[] { new[] { 250.0, 250, 203.6 } });
            fd.AddDataset(dataset, 0);
            // Three readings give two values, one per interval. The totals fit each interval
            // adding, per minute, 10^((T − Tref)/z) at its lower reading. So 250 to 250 adds 1,
            // and 250 to 203.6 adds 0.1.
            AssertValues(new[] { 1, 1.1 }, Values(fd), 6);

            // A reading added later: the rise from 203.6 counts at 203.6, another 0.1.
            dataset.AddReadings(new[] { Reading(180, 250) });
            AssertValues(new[] { 1, 1.1, 1.2 }, Values(fd), 6);

            // Fh: Tref 170, z 20; the second interval is half a minute.
            var fh = Create<FhSterilizationSingleMathChannel>();
            fh.AddDataset(Readings(TemperatureC.Instance, new[] { new[] { 170.0, 150, 150 } }, new[] { 0.0, 60, 90 }), 0);
            // 170 to 150 over a minute adds 10^(−1) = 0.1. Then 150 to 150 over 30 s adds half of
            // that, 0.05, for a total of 0.15.
            AssertValues(new[] { 0.1, 0.15 }, Values(fh), 6);
        }

        // The series of a dataset channel as opening a dataset makes it, shown in the channel's
        // display unit.
        [Fact]
        public void DatasetSeries_ShowsTheReadingsInTheDisplayUnit()
        {
            Dataset dataset = Readings(TemperatureC.Instance, new[] { new[] { 20.0, 100 } });
            dataset.Device.Channels[0].DisplayUnit = TemperatureF.Instance;
            var series = (DatasetViewState)FormatterServices.GetUninitializedObject(typeof(DatasetViewState));
            Set(series, "_dataset", dataset);
            Set(series, "viewBaseUnit", TemperatureC.Instance);
            Set(series, "_currentUnit", TemperatureF.Instance);
            // Initialize is called by hand once the dataset and units are in place, since no
            // constructor ran.
            Call(series, "Initialize");
            AssertValues(new[] { 68.0, 212 }, Values(series), 6);

            dataset.AddReadings(new[] { Reading(120, 0) });
            // 20 °C and 100 °C read as 68 °F and 212 °F, and the later reading of 0 °C appears as
            // 32 °F.
            AssertValues(new[] { 68.0, 212, 32 }, Values(series), 6);
        }

        [Fact]
        public void Pasteurization_CountsUnitsAndRestartsWhenRisingThroughTmin()
        {
            // Tref 60, z 7, Tmin 50: 45 -> 60 restarts at 0 and adds nothing; a minute at 60 adds 1;
            // a minute at 53 adds 0.1; 45 adds nothing, and rising through 50 again restarts.
            var channel = Create<PasteurizationSingleMathChannel>();
            channel.AddDataset(Readings(TemperatureC.Instance, new[] { new[] { 45.0, 60, 67, 53, 45, 60 } }), 0);
            // Six readings give five values, each the running total at the end of its interval.
            AssertValues(new[] { 0, 1, 1.1, 1.1, 0 }, Values(channel), 6);
            Assert.Same(PasteurizationUnits.Instance, channel.Unit);
        }

        [Fact]
        public void RHChannel_GivesRelativeHumidityFromDryAndWetBulb()
        {
            var channel = Create<RHMathChannel>(HumidityRH.Instance);
            Set(channel, "_defaultUnit", HumidityRH.Instance);
            // The calculator works in SI units, and the pressure is a fixed 101.325 kPa, standard
            // sea-level pressure.
            Set(channel, "_calc", new PsychroLib.Psychrometrics(PsychroLib.UnitSystem.SI));
            Set(channel, "_pressureSource", PressureSource.Value);
            Set(channel, "_pressureValue", 101.325);
            Set(channel, "_pressureUnit", KilopascalsA.Instance);
            // There are three source slots, each left unassigned as a null dataset with channel
            // index -1.
            Set(channel, "_Datasets", new List<Dataset> { null, null, null });
            Set(channel, "channelIndices", new List<int> { -1, -1, -1 });

            // Dry and wet bulb in one dataset. Equal bulbs are saturated air; 30 °C over 25 °C
            // reads 67 %RH on the chart at sea level.
            Dataset bulbs = Readings(TemperatureC.Instance, new[] { new[] { 20.0, 30 }, new[] { 20.0, 25 } });
            channel.AssignDataset(bulbs, 0, 0);
            // One bulb alone yields no values. Values appear only once both are assigned.
            Assert.Empty(channel.Values);
            channel.AssignDataset(bulbs, 1, 1);
            AssertValues(new[] { 100.0, 67 }, Values(channel).Select(v => Math.Round(v)).ToArray(), 0);

            // 25 °C over 20 °C reads 63 %RH.
            bulbs.AddReadings(new[] { Reading(120, 25, 20) });
            Assert.Equal(63, Math.Round(Values(channel)[2]));

            // At about half the pressure the same wet-bulb depression means moister air.
            channel.PressureValue = 50;
            Assert.Equal(69, Math.Round(Values(channel)[2]));
        }
    }
}
