/*
 * Drives UsageStatistics' append methods on an object made without its constructor and checks how
 * connections, serials, real-time points and stops are counted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using LORRIRIA.UsageStatistics;
using VelleNix;
using Xunit;
using static VelleNix.Device;

namespace LORRIRIA.Tests
{
    // UsageStatistics' constructor reads the screens and the system through WPF and Windows Forms,
    // so the statistics are made without running it.
    public class UsageStatisticsTests
    {
        /// <summary>
        /// Makes a virtual device of a single fixed model, so every device made here falls under
        /// one per-model entry.
        /// </summary>
        private static Device Logger(string serial)
        {
            Device device = Device.CreateVirtualDevice(DeviceModel.DTXRHT);
            device.SerialNumber = serial;
            return device;
        }

        [Fact]
        public void ConnectionsSerialsRealTimePointsAndStopsAreCountedPerModel()
        {
            var stats = (UsageStatistics.UsageStatistics)FormatterServices.GetUninitializedObject(typeof(UsageStatistics.UsageStatistics));
            // With no constructor run, the lists the append methods fill must be created by hand.
            stats.SerialHashes = new List<string>();
            stats.LoggerInfos = new List<LoggerInfoUsageStatistic>();
            Device first = Logger("100"), second = Logger("200");
            stats.AppendConnectionStatistics(first);
            stats.AppendConnectionStatistics(first);
            stats.AppendConnectionStatistics(second);
            stats.AppendRealTimeReadingStatistics(first, new[] { 21.5, 23.5 }.Select(v => new ReadingValue(DateTime.Now, new[] { new ReadingData(v, ReadingStatus.Normal) })).ToList());
            stats.AppendStopStatistics(second);

            // Both devices share one model, so they share a single LoggerInfo entry.
            LoggerInfoUsageStatistic info = Assert.Single(stats.LoggerInfos);
            // Every connection counts, including a repeated one from the same device, but only 2
            // distinct serial hashes are kept.
            Assert.Equal(3, info.ConnectionCount);
            Assert.Equal(2, stats.SerialHashes.Count);
            Assert.Equal(2, info.TotalRealtimePoints);
            // Two real-time readings on channel 0 give a count of 2, a minimum of 21.5 and a
            // maximum of 23.5.
            Assert.Equal(new[] { 2, 21.5, 23.5 }, new[] { info.ChannelStats[0].Count, info.ChannelStats[0].Min, info.ChannelStats[0].Max });
            Assert.Equal(1, info.StopCount);
        }
    }
}
