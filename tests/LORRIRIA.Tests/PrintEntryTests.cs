/*
 * Checks the name and value rows made by the entry generators for delay, password, readings or
 * triggers, and enabled values. It also checks the signed elapsed-time text of
 * TimeDeltaSyncObject.
 */
using System;
using LORRIRIA.Properties;
using LORRIRIA.Reports.Grid;
using VelleNix;
using Xunit;

namespace LORRIRIA.Tests
{
    public class PrintEntryTests
    {
        [Fact]
        public void ElapsedTime_IsSignedAndCoversTheLargestSpan()
        {
            var t0 = new DateTime(2024, 3, 1, 8, 0, 0);
            // With a half-second step and a span under a day, times show one decimal and no day
            // part: 3723.5 s is 1 h 2 min 3.5 s.
            var sync = new TimeDeltaSyncObject { Epoch = t0, StartTime = t0, EndTime = t0.AddHours(2.25), MinTimeDeltaSeconds = 0.5 };
            Assert.Equal("+01:02:03.5", sync.GetTimeSpanString(t0.AddSeconds(3723.5)));
            Assert.Equal("00:00:00.0", sync.GetTimeSpanString(t0));
            // With a span of a day and a half and a one-second step, 26 hours shows as 1 day 2
            // hours, with no fraction.
            sync.EndTime = t0.AddDays(1.5);
            sync.MinTimeDeltaSeconds = 1;
            Assert.Equal("+1d 02:00:00", sync.GetTimeSpanString(t0.AddHours(26)));
        }

        [Fact]
        public void DelayAndPasswordRows()
        {
            var delay = new DelayEntryGenerator().GenerateEntry(TimeSpan.FromMinutes(90));
            Assert.Equal(Resources.DelayColon, delay.Name);
            // 90 minutes prints as hours, minutes and seconds.
            Assert.Equal("01:30:00", delay.Value);
            var device = Device.CreateVirtualDevice(Device.DeviceModel.DTXRHT);
            device.IsPasswordSet = true;
            var password = new PasswordEntryGenerator().GenerateEntry(device);
            Assert.Equal(Resources.PasswordColon, password.Name);
            Assert.Equal(Resources.Set, password.Value);
        }

        [Fact]
        public void TriggerRow_CountsTriggersOnlyWhereTheTriggerTypeShowsThem()
        {
            var device = Device.CreateVirtualDevice(Device.DeviceModel.DTXRHT);
            // Without the trigger feature, the row shows the reading count rather than the trigger
            // count.
            device.Readings = 120;
            device.TriggerCount = 3;
            var readings = new TriggerEntryGenerator().GenerateEntry(device);
            Assert.Equal(Resources.ReadingsColon, readings.Name);
            Assert.Equal("120", readings.Value);
            device.Features.TriggerFeatures.HasTrigger = true;
            // Each trigger type that DisplaysTriggerCount accepts switches the row to the trigger
            // count. Types it rejects are skipped, not checked.
            foreach (Device.TriggerType type in Enum.GetValues(typeof(Device.TriggerType)))
            {
                if (!Extensions.DisplaysTriggerCount(type))
                    continue;
                device.Features.TriggerFeatures.TriggerType = type;
                var triggers = new TriggerEntryGenerator().GenerateEntry(device);
                Assert.Equal(Resources.TriggersColon, triggers.Name);
                Assert.Equal("3", triggers.Value);
            }
        }

        [Fact]
        public void EnabledRow_JoinsValueUnitsAndState()
        {
            var enabled = new EnabledEntryGenerator().GenerateEntry("High alarm", 30.5, "C", true);
            Assert.Equal("High alarm", enabled.Name);
            // The expected value is the same resolved format string, filled with the value, the
            // unit and the enabled text.
            Assert.Equal(string.Format(StringResolver.A(-1284926275), 30.5, "C", Resources.Enabled), enabled.Value);
        }
    }
}
