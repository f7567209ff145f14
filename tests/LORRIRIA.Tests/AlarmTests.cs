/*
 * Tests real-time alarm checking against a virtual logger. Each test builds a one-condition rule
 * through Rule, feeds readings one minute apart into the session's dataset with AddReadings, and
 * calls CheckRules with a time it picks, so timing follows the readings and not the clock. The
 * constructor opens a session with no rules and Dispose stops it, so each test gets its own
 * session. Static flags and events of RealtimeAlarming are put back in finally blocks so later
 * tests see their defaults.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using LORRIRIA.Alarming;
using LORRIRIA.Realtime;
using VelleNix;
using VelleNix.Units;
using Xunit;
using static VelleNix.Device;

namespace LORRIRIA.Tests
{
    /// <summary>
    /// xUnit runs tests of one collection one at a time, which keeps these sessions and the shared
    /// static alarm state from overlapping across test classes.
    /// </summary>
    [Collection("Real-time sessions")]
    public class AlarmTests : IDisposable
    {
        /// <summary>
        /// Reading times and check times are all counted in minutes from here.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2026, 3, 1, 8, 0, 0, DateTimeKind.Utc);

        private readonly Device _device;
        private readonly RealtimeDataset _session;

        /// <summary>
        /// Each test gets its own virtual device and its own session on that device.
        /// </summary>
        public AlarmTests()
        {
            _device = Device.CreateVirtualDevice(DeviceModel.DTXLoc);
            _device.SerialNumber = "1001";
            // The session checks no rules by itself; each test checks its own rule.
            _session = RealtimeAlarming.StartSession(_device, new AlarmRule[0], DateTime.MinValue);
        }

        /// <summary>
        /// Stops the session so the next test can open its own.
        /// </summary>
        public void Dispose()
        {
            RealtimeAlarming.StopSession(_session);
        }

        // Readings in °C, one a minute from Start.
        private void AddReadings(params double[] values)
        {
            // Counting the readings already present continues the timeline, so the reading at
            // index n always falls at Start plus n minutes.
            int first = _session.Dataset.Readings.Count;
            _session.Dataset.AddReadings(values.Select((v, i) =>
                new ReadingValue(Start.AddMinutes(first + i), new[] { new ReadingData(v, ReadingStatus.Normal) })));
        }

        /// <summary>
        /// A new rule's first condition is filled in, so the rule starts with at least one
        /// condition; EveryReading lets a met rule be reported again on the next check.
        /// </summary>
        private AlarmRule Rule(AlarmRuleThreshold threshold, double reading, int minutes)
        {
            var rule = new AlarmRule { Name = "Cold room" };
            AlarmCondition condition = rule.AlarmConditions[0];
            condition.ConditionDevice = new ConditionDevice(_device);
            condition.Threshold = threshold;
            condition.Reading = reading;
            condition.Amount = minutes;
            condition.Interval = AlarmRuleThresholdInterval.Minutes;
            rule.ActionFrequency = AlarmActionFrequency.EveryReading;
            return rule;
        }

        /// <summary>
        /// A check reports an entry only for rules that are met and due to act, so no entry means
        /// not met.
        /// </summary>
        private bool IsMet(AlarmRule rule, DateTime now)
        {
            return RealtimeAlarming.CheckRules(new[] { rule }, now).Any();
        }

        [Fact]
        public void AboveRule_IsMetOnlyOnceTheReadingsStayedAboveForItsTime()
        {
            // Readings 5, 9, 10 at minutes 0 to 2 have been above 8 since minute 1, one minute
            // short of two, so the first check is not met.
            AlarmRule rule = Rule(AlarmRuleThreshold.Above, 8, 2);
            AddReadings(5, 9, 10);
            Assert.False(IsMet(rule, Start.AddMinutes(3)));

            AddReadings(11);
            Assert.True(IsMet(rule, Start.AddMinutes(4)));
            // The fourth reading, 11 at minute 3, completes two minutes above 8, and the rule's
            // name is written on it as an annotation.
            Assert.Equal("Cold room", _session.Dataset.Annotations[3]);

            AddReadings(7);
            Assert.False(IsMet(rule, Start.AddMinutes(5)));
        }

        [Fact]
        public void BelowRule_ComparesInTheConditionsUnit()
        {
            // The threshold is in °F: 5 °C is 41 °F, which is not below 40, while 4 °C is 39.2 °F,
            // which is.
            AlarmRule rule = Rule(AlarmRuleThreshold.Below, 40, 0);
            rule.AlarmConditions[0].Unit = TemperatureF.Instance;
            AddReadings(5);
            Assert.False(IsMet(rule, Start));
            AddReadings(4);
            Assert.True(IsMet(rule, Start.AddMinutes(1)));
        }

        [Fact]
        public void ChangesByRule_ComparesTheLastTwoReadingsAndDescribesThem()
        {
            // The change 5 to 7 is 2, under 3, and 7 to 3.5 is 3.5; the met result records both
            // readings and when the earlier one was taken.
            AlarmRule rule = Rule(AlarmRuleThreshold.ChangesBy, 3, 1);
            AddReadings(5);
            Assert.False(IsMet(rule, Start));
            AddReadings(7);
            Assert.False(IsMet(rule, Start.AddMinutes(1)));
            AddReadings(3.5);

            var entry = RealtimeAlarming.CheckRules(new[] { rule }, Start.AddMinutes(2)).Single();
            var met = (ChangesByMetAlarmCondition)entry.Conditions.Single().Results.Single();
            Assert.Equal(7, met.ReadingBefore);
            Assert.Equal(3.5, met.ReadingAfter);
            Assert.Equal(Start.AddMinutes(1), met.TimeBefore);
            Assert.Contains("7 °C", met.ToString());
        }

        [Fact]
        public void NoReadingsCheck_IsMetWhenNothingCameForItsTime()
        {
            AlarmRule rule = Rule(AlarmRuleThreshold.Above, 0, 5);
            // An index one past the last channel makes the condition a check for missing readings.
            // The last reading is at minute 0, so the condition is not met at minute 4 and is met
            // at minute 5.
            rule.AlarmConditions[0].ConditionIndex = _device.Channels.Count;
            AddReadings(5);

            Assert.False(IsMet(rule, Start.AddMinutes(4)));
            Assert.True(IsMet(rule, Start.AddMinutes(5)));

            // The flag is static, so it is reset in finally even when the assert fails.
            RealtimeAlarming.IgnoreNoReadings = true;
            try
            {
                Assert.False(IsMet(rule, Start.AddMinutes(6)));
            }
            finally
            {
                RealtimeAlarming.IgnoreNoReadings = false;
            }
        }

        [Fact]
        public void NoReadingsCheck_IsMadeWhileTheDeviceSendsNothing()
        {
            Device quiet = Device.CreateVirtualDevice(DeviceModel.DTXRHT);
            quiet.ReadingRate = new ReadingRateInfo(1);
            var rule = new AlarmRule { Name = "Quiet" };
            rule.AlarmConditions[0].ConditionDevice = new ConditionDevice(quiet);
            rule.AlarmConditions[0].ConditionIndex = quiet.Channels.Count;
            // Counted from the session's opening, an hour without readings has not passed yet.
            rule.AlarmConditions[0].Amount = 1;
            rule.AlarmConditions[0].Interval = AlarmRuleThresholdInterval.Hours;
            // A check that finds the rule not met clears this.
            rule.HasTriggered = true;
            // This session checks the rule by itself with the clock, and nothing is fed to it.
            RealtimeDataset session = RealtimeAlarming.StartSession(quiet, new[] { rule }, DateTime.MinValue);
            try
            {
                // Waits up to 60 polls of 50 ms, about three seconds, for the session's own check
                // to clear the flag.
                for (int i = 0; i < 60 && rule.HasTriggered; i++)
                    System.Threading.Thread.Sleep(50);
                Assert.False(rule.HasTriggered);
                // The log is read under its lock because the running session may be writing to it
                // at the same time.
                lock (RealtimeAlarming.AlarmLog)
                    Assert.DoesNotContain(RealtimeAlarming.AlarmLog, e => e.AlarmRule == rule);
            }
            finally
            {
                RealtimeAlarming.StopSession(session);
            }
        }

        [Fact]
        public void RuleActions_RunOnceUntilTheRuleIsNoLongerMet()
        {
            // With Once, 9 reports the rule, 10 keeps it met but silent, 5 ends it, and 12 reports
            // it again.
            AlarmRule rule = Rule(AlarmRuleThreshold.Above, 8, 0);
            rule.ActionFrequency = AlarmActionFrequency.Once;
            AddReadings(9);
            Assert.True(IsMet(rule, Start));
            AddReadings(10);
            Assert.False(IsMet(rule, Start.AddMinutes(1)));
            AddReadings(5);
            Assert.False(IsMet(rule, Start.AddMinutes(2)));
            AddReadings(12);
            Assert.True(IsMet(rule, Start.AddMinutes(3)));
        }

        [Fact]
        public void PopupAction_AsksForThePopUpWithTheLogEntry()
        {
            AlarmRule rule = Rule(AlarmRuleThreshold.Above, 8, 0);
            AlarmLogDialogEntry shown = null;
            EventHandler<AlarmLogDialogEntry> show = (sender, entry) => shown = entry;
            // The event is static, so the handler is removed in finally; the handler must receive
            // the very entry that CheckRules returns.
            RealtimeAlarming.PopupRequested += show;
            try
            {
                AddReadings(9);
                Assert.Same(RealtimeAlarming.CheckRules(new[] { rule }, Start).Single(), shown);
            }
            finally
            {
                RealtimeAlarming.PopupRequested -= show;
            }
        }

        [Fact]
        public void AnyConditionRule_IsMetByOneOfItsConditions()
        {
            AlarmRule rule = Rule(AlarmRuleThreshold.Above, 8, 0);
            // The copy has the same device and settings but is below 0. The reading 9 meets only
            // the first condition, so the rule is met only once AllConditions is off.
            var below = (AlarmCondition)rule.AlarmConditions[0].GetBasicClone();
            below.Threshold = AlarmRuleThreshold.Below;
            below.Reading = 0;
            rule.AlarmConditions.Add(below);
            AddReadings(9);

            Assert.False(IsMet(rule, Start));
            rule.AllConditions = false;
            Assert.True(IsMet(rule, Start));
        }

        [Fact]
        public void Rule_IsClonedAndSaved()
        {
            AlarmRule rule = Rule(AlarmRuleThreshold.Below, 2.5, 3);
            rule.Actions[0].ExecutablePath = "notify.exe";
            rule.Actions.Add(new AlarmAction());

            // Both the clone and a binary round trip must keep the condition equal, and the round
            // trip must keep the number of actions.
            var clone = (AlarmRule)rule.Clone();
            Assert.Equal(rule.AlarmConditions[0], clone.AlarmConditions[0]);
            Assert.Equal("notify.exe", clone.Actions[0].ExecutablePath);

            var formatter = new BinaryFormatter();
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, rule);
                stream.Position = 0;
                var loaded = (AlarmRule)formatter.Deserialize(stream);
                Assert.Equal(rule.AlarmConditions[0], loaded.AlarmConditions[0]);
                Assert.Equal(rule.Actions.Count, loaded.Actions.Count);
            }
        }

        [Fact]
        public void Condition_OffersTheChannelsUnitsAndKeepsAnOfferedOne()
        {
            var condition = new AlarmCondition { Unit = TemperatureF.Instance };
            condition.ConditionDevice = new ConditionDevice(_device);

            // The device's channel offers °F then °C, and since °F is offered the condition keeps
            // it.
            Assert.Equal(new Unit[] { TemperatureUnit.Fahrenheit, TemperatureUnit.Celsius }, condition.ChannelUnits);
            Assert.Same(TemperatureUnit.Fahrenheit, condition.Unit);

            condition.Unit = HumidityRH.Instance;
            // Choosing a channel replaces the humidity unit, which is not offered, with that
            // channel's display unit.
            condition.ConditionIndex = 0;
            Assert.Same(_device.Channels[0].DisplayUnit, condition.Unit);
        }
    }
}
