/*
 * Tests workflow time triggers, device targets, conflict detection, real-time alarm sessions,
 * running with retries and failure actions, the scheduler, and e-mail substitutions and usage
 * counters. Each test instance adds two connected virtual loggers to the static DeviceRegistry and
 * removes them in Dispose, so the targets resolve against the real registry. Time triggers are
 * filled through reflection on their private fields and tested through their private TestDate
 * method. RealtimeAlarming keeps sessions in static state, so each test that starts a session
 * stops it again. The tests share a collection, so xUnit runs them one at a time with other tests
 * in that collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using LORRIRIA.Alarming;
using LORRIRIA.Exceptions;
using LORRIRIA.Helper_Classes;
using LORRIRIA.UsageStatistics;
using LORRIRIA.Workflows;
using LORRIRIA.Workflows.WorkFlowActions;
using LORRIRIA.Workflows.WorkFlowTargets;
using LORRIRIA.Workflows.WorkFlowTriggers;
using VelleNix;
using Xunit;
using static VelleNix.Device;

namespace LORRIRIA.Tests
{
    /// <summary>
    /// The model and model-and-serial targets are not tested: they read the private label, whose
    /// type holds WPF images that do not load here. Time triggers are made without their constructors and setters: both rebuild the description,
    /// whose time format is read from the settings, which throw here. Their rules are reached
    /// through their fields.
    /// </summary>
    [Collection("Real-time sessions")]
    public class WorkflowTests : IDisposable
    {
        /// <summary>
        /// The two loggers differ in model, serial and ID, so each target kind can pick out one of
        /// them.
        /// </summary>
        private readonly Device _logger = Logger(DeviceModel.DTXRHT, "S1", "Freezer");
        private readonly Device _other = Logger(DeviceModel.MX300RC, "S2", "Lab");

        /// <summary>
        /// xUnit makes a new instance for each test, so the devices are registered before every
        /// test and removed after it in Dispose.
        /// </summary>
        public WorkflowTests()
        {
            DeviceRegistry.Devices.Add(_logger);
            DeviceRegistry.Devices.Add(_other);
        }

        public void Dispose()
        {
            DeviceRegistry.Devices.Remove(_logger);
            DeviceRegistry.Devices.Remove(_other);
        }

        /// <summary>
        /// COMConnected is set because targets skip devices that are not connected.
        /// </summary>
        private static Device Logger(DeviceModel model, string serial, string id)
        {
            Device device = Device.CreateVirtualDevice(model);
            device.SerialNumber = serial;
            device.ID = id;
            device.COMConnected = true;
            return device;
        }

        /// <summary>
        /// Makes the trigger without its constructor and writes the listed private fields by
        /// reflection; every interval defaults to 1, and the optional callback can add or override
        /// entries before they are written. A field name that no longer exists makes GetField
        /// return null and the test fail.
        /// </summary>
        private static TimeWorkFlowTrigger TimeTrigger(Recurrence recurrence, DateTime time, Action<Dictionary<string, object>> fields = null)
        {
            var trigger = (TimeWorkFlowTrigger)FormatterServices.GetUninitializedObject(typeof(TimeWorkFlowTrigger));
            var values = new Dictionary<string, object>
            {
                { "_Recurrence", recurrence }, { "_Time", time }, { "_DayInterval", 1 }, { "_WeekInterval", 1 },
                { "_MonthInterval", 1 }, { "_YearInterval", 1 },
            };
            fields?.Invoke(values);
            foreach (var value in values)
                typeof(TimeWorkFlowTrigger).GetField(value.Key, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(trigger, value.Value);
            return trigger;
        }

        /// <summary>
        /// Calls the trigger's private TestDate method, which decides whether the trigger fires at
        /// the given instant.
        /// </summary>
        private static bool TestDate(TimeWorkFlowTrigger trigger, DateTime now)
        {
            return (bool)typeof(TimeWorkFlowTrigger).GetMethod("TestDate", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(trigger, new object[] { now });
        }

        /// <summary>
        /// The workflow has one device-connected trigger on the target, followed by the given
        /// actions in order.
        /// </summary>
        private static WorkFlow Workflow(WorkFlowTarget target, params WorkFlowAction[] actions)
        {
            var workflow = new WorkFlow { Name = "Night shift", OverrideDefaultSettings = true };
            workflow.Triggers.Add(new DeviceConnectedWorkFlowTrigger { Target = target });
            workflow.Actions.AddRange(actions);
            workflow.Enabled = true;
            return workflow;
        }

        [Fact]
        public void FirstTriggerTime_FollowsEachRecurrence()
        {
            // A one-off or daily trigger that has not passed yet fires first at its own time.
            // Weekly on Friday gives 7 March, and monthly on day 31 gives 31 March. Day 2 has
            // already passed in March, so it moves to 2 April; February 15 has passed in 2031, so
            // it moves to 2032.
            var time = new DateTime(2031, 3, 5, 10, 0, 0); // a Wednesday
            Assert.Equal(time, TimeTrigger(Recurrence.OneOff, time).GetNextTriggerTime());
            Assert.Equal(time, TimeTrigger(Recurrence.Daily, time).GetNextTriggerTime());
            Assert.Equal(new DateTime(2031, 3, 7, 10, 0, 0), TimeTrigger(Recurrence.Weekly, time, f => f["_DayOfWeekFlagged"] = RecurrenceDayOfWeek.Friday).GetNextTriggerTime());
            Assert.Equal(new DateTime(2031, 3, 31, 10, 0, 0), TimeTrigger(Recurrence.Monthly, time, f => f["_DayInterval"] = 31).GetNextTriggerTime());
            Assert.Equal(new DateTime(2031, 4, 2, 10, 0, 0), TimeTrigger(Recurrence.Monthly, time, f => f["_DayInterval"] = 2).GetNextTriggerTime());
            Assert.Equal(new DateTime(2032, 2, 15, 10, 0, 0), TimeTrigger(Recurrence.Yearly, time, f => { f["_MonthOfYear"] = RecurrenceMonthOfYear.February; f["_DayInterval"] = 15; }).GetNextTriggerTime());
        }

        [Fact]
        public void FirstTriggerTime_OfNthAndLastWeekday()
        {
            // The second Friday of August 2014 is the 8th and the last is the 29th. Monthly
            // patterns ignore the month set here. The yearly pattern in May has already passed in
            // 2014, so it moves to the last Friday of May 2015, the 29th.
            var time = new DateTime(2014, 8, 1, 9, 0, 0); // 1 August 2014 is a Friday
            Action<Dictionary<string, object>> pattern(RecurrenceWeekOfMonth week) => f =>
            {
                f["_ByPattern"] = true;
                f["_DayOfWeek"] = DayOfWeek.Friday;
                f["_WeekOfMonth"] = week;
                f["_MonthOfYear"] = RecurrenceMonthOfYear.May;
            };
            Assert.Equal(new DateTime(2014, 8, 8, 9, 0, 0), TimeTrigger(Recurrence.Monthly, time, pattern(RecurrenceWeekOfMonth.Second)).GetFirstTriggerTime());
            Assert.Equal(new DateTime(2014, 8, 29, 9, 0, 0), TimeTrigger(Recurrence.Monthly, time, pattern(RecurrenceWeekOfMonth.Last)).GetFirstTriggerTime());
            Assert.Equal(new DateTime(2015, 5, 29, 9, 0, 0), TimeTrigger(Recurrence.Yearly, time, pattern(RecurrenceWeekOfMonth.Last)).GetFirstTriggerTime());
        }

        [Fact]
        public void NextTriggerTime_StepsPastNow()
        {
            DateTime now = DateTime.Now;
            DateTime daily = TimeTrigger(Recurrence.Daily, new DateTime(2020, 1, 1, 10, 0, 0)).GetNextTriggerTime();
            // A daily trigger from 2020 next fires at 10:00 today, or tomorrow if 10:00 has
            // already passed.
            Assert.Equal(now.Date.AddHours(10) < now ? now.Date.AddDays(1).AddHours(10) : now.Date.AddHours(10), daily);

            DateTime second = TimeTrigger(Recurrence.Monthly, new DateTime(2020, 1, 1, 9, 0, 0), f => { f["_ByPattern"] = true; f["_DayOfWeek"] = DayOfWeek.Friday; f["_WeekOfMonth"] = RecurrenceWeekOfMonth.Second; }).GetNextTriggerTime();
            // The next second Friday at 09:00 lies within the coming 36 days and falls on days 8
            // to 14 of its month.
            Assert.True(second >= now && second < now.AddDays(36));
            Assert.Equal(DayOfWeek.Friday, second.DayOfWeek);
            Assert.InRange(second.Day, 8, 14);
            Assert.Equal(9, second.Hour);

            DateTime last = TimeTrigger(Recurrence.Monthly, new DateTime(2020, 1, 1, 9, 0, 0), f => { f["_ByPattern"] = true; f["_DayOfWeek"] = DayOfWeek.Monday; f["_WeekOfMonth"] = RecurrenceWeekOfMonth.Last; }).GetNextTriggerTime();
            Assert.True(last >= now && last < now.AddDays(36));
            Assert.Equal(DayOfWeek.Monday, last.DayOfWeek);
            // A last Monday is followed a week later by a date in the next month.
            Assert.NotEqual(last.Month, last.AddDays(7).Month);

            // A one-off time in the past has no next time and gives DateTime.MinValue.
            Assert.Equal(DateTime.MinValue, TimeTrigger(Recurrence.OneOff, new DateTime(2020, 1, 1, 9, 0, 0)).GetNextTriggerTime());
        }

        [Fact]
        public void TimeTrigger_PassesOnlyAtItsTime()
        {
            var daily = TimeTrigger(Recurrence.Daily, new DateTime(2014, 7, 11, 16, 45, 0), f => f["_DayInterval"] = 2);
            // With a 2-day interval from 11 July, the 17th is 6 days on and fires; a time within
            // the same minute still matches.
            Assert.True(TestDate(daily, new DateTime(2014, 7, 17, 16, 45, 30)));
            Assert.False(TestDate(daily, new DateTime(2014, 7, 17, 16, 46, 0)));
            // The 16th is 5 days on, an odd count, so it does not fire.
            Assert.False(TestDate(daily, new DateTime(2014, 7, 16, 16, 45, 0)));

            var weekly = TimeTrigger(Recurrence.Weekly, new DateTime(2014, 7, 11, 16, 45, 0), f => { f["_WeekInterval"] = 2; f["_DayOfWeekFlagged"] = RecurrenceDayOfWeek.Tuesday | RecurrenceDayOfWeek.Friday; });
            // Every other week on Tuesday and Friday from Friday 11 July: the 25th is two weeks on
            // and fires. The 18th falls in the skipped week, and the 24th is a Thursday.
            Assert.True(TestDate(weekly, new DateTime(2014, 7, 25, 16, 45, 0)));
            Assert.False(TestDate(weekly, new DateTime(2014, 7, 18, 16, 45, 0)));
            Assert.False(TestDate(weekly, new DateTime(2014, 7, 24, 16, 45, 0)));
        }

        [Fact]
        public void TimeTrigger_NthWeekdayAndYearIntervalRules()
        {
            Action<Dictionary<string, object>> pattern(RecurrenceWeekOfMonth week) => f =>
            {
                f["_ByPattern"] = true;
                f["_DayOfWeek"] = DayOfWeek.Friday;
                f["_WeekOfMonth"] = week;
                f["_MonthOfYear"] = RecurrenceMonthOfYear.August;
            };
            var time = new DateTime(2014, 7, 1, 16, 45, 0);
            var second = TimeTrigger(Recurrence.Monthly, time, pattern(RecurrenceWeekOfMonth.Second));
            // The 1st is the first Friday, not the second.
            Assert.True(TestDate(second, new DateTime(2014, 8, 8, 16, 45, 0)));
            Assert.False(TestDate(second, new DateTime(2014, 8, 1, 16, 45, 0)));
            var last = TimeTrigger(Recurrence.Monthly, time, pattern(RecurrenceWeekOfMonth.Last));
            Assert.True(TestDate(last, new DateTime(2014, 8, 29, 16, 45, 0)));
            Assert.False(TestDate(last, new DateTime(2014, 8, 22, 16, 45, 0)));

            var everyOtherYear = TimeTrigger(Recurrence.Yearly, new DateTime(2014, 3, 1, 16, 45, 0), f => { f["_YearInterval"] = 2; f["_MonthOfYear"] = RecurrenceMonthOfYear.March; f["_DayInterval"] = 15; });
            // Every second year from 2014: 2016 fires, 2015 does not.
            Assert.True(TestDate(everyOtherYear, new DateTime(2016, 3, 15, 16, 45, 0)));
            Assert.False(TestDate(everyOtherYear, new DateTime(2015, 3, 15, 16, 45, 0)));

            // A weekly trigger with no day flagged is invalid.
            Assert.False(TimeTrigger(Recurrence.Weekly, time).IsValid());
            Action<Dictionary<string, object>> february(int day) => f => { f["_MonthOfYear"] = RecurrenceMonthOfYear.February; f["_DayInterval"] = day; };
            // 30 February is invalid, but 29 February is allowed since it exists in leap years.
            Assert.False(TimeTrigger(Recurrence.Yearly, time, february(30)).IsValid());
            Assert.True(TimeTrigger(Recurrence.Yearly, time, february(29)).IsValid());
        }

        [Fact]
        public void Targets_PickTheirDevices()
        {
            // The registry may hold other devices, so only these two are compared, in registry
            // order.
            Assert.Equal(new[] { _logger, _other }, new AllDevicesWorkFlowTarget().GetTargets().Where(d => d == _logger || d == _other));
            // Serial matching ignores case, whereas device IDs must match exactly.
            Assert.Equal(new[] { _logger }, new SerialWorkFlowTarget { Serial = "s1" }.GetTargets());
            Assert.Equal(new[] { _other }, new DeviceIDWorkFlowTarget { DeviceID = "Lab" }.GetTargets());
            Assert.Empty(new DeviceIDWorkFlowTarget { DeviceID = "lab" }.GetTargets());
            _other.COMConnected = false;
            // Once disconnected, the device is no longer a target.
            Assert.Empty(new SerialWorkFlowTarget { Serial = "S2" }.GetTargets());
        }

        [Fact]
        public void Targets_SimilarOnesConflict()
        {
            var bySerial = Workflow(new SerialWorkFlowTarget { Serial = "S1" });
            // An all-devices target conflicts with any other target, and serials compare without
            // regard to case.
            Assert.True(bySerial.ContainsConflictingDevices(Workflow(new AllDevicesWorkFlowTarget())));
            Assert.True(bySerial.ContainsConflictingDevices(Workflow(new SerialWorkFlowTarget { Serial = "s1" })));
            Assert.False(bySerial.ContainsConflictingDevices(Workflow(new SerialWorkFlowTarget { Serial = "S2" })));
            // A serial target and an ID target do not conflict even when both name the same
            // device.
            Assert.False(bySerial.ContainsConflictingDevices(Workflow(new DeviceIDWorkFlowTarget { DeviceID = "Freezer" })));
            // A target whose serial or ID is not set yet.
            Assert.False(bySerial.ContainsConflictingDevices(Workflow(new SerialWorkFlowTarget())));
            Assert.False(Workflow(new DeviceIDWorkFlowTarget { DeviceID = "Lab" }).ContainsConflictingDevices(Workflow(new DeviceIDWorkFlowTarget())));
        }

        private static RealtimeDataset Session(Device device, params AlarmRule[] rules)
        {
            // Starts an alarming session on the device with the given rules, passing MinValueUTC
            // as the start time.
            return RealtimeAlarming.StartSession(device, rules, MTCommon.Extensions.DateTimeExtensions.MinValueUTC);
        }

        private static void Send(Device device, double value)
        {
            // Feeds one single-channel reading, stamped now, to the device as if it came in live.
            device.ReceiveRealtimeReadings(new[] { new ReadingValue(DateTime.UtcNow, new[] { new ReadingData(value, ReadingStatus.Normal) }) });
        }

        [Fact]
        public void RealtimeSession_TakesTheDevicesReadingsUntilTheStopActionEndsIt()
        {
            // The rule alarms on every reading of _logger against the value -10 with no margin,
            // and the reading -2 sets it off.
            var rule = new AlarmRule { Name = "Warm freezer", ActionFrequency = AlarmActionFrequency.EveryReading };
            rule.AlarmConditions[0].ConditionDevice = new ConditionDevice(_logger);
            rule.AlarmConditions[0].Reading = -10;
            rule.AlarmConditions[0].Amount = 0;
            RealtimeDataset session = Session(_logger, rule), other = Session(_other);
            try
            {
                // As the real-time start action starts each device (its usage statistics need WPF).
                _logger.StartRealtime(60);
                Send(_logger, -2);
                Assert.Equal(-2, session.Dataset.Readings.Single().ChannelValues[0].Value);
                Assert.Contains(RealtimeAlarming.AlarmLog, e => e.AlarmRule == rule);

                // The stop action on the workflow targeting S1 ends only that device's session;
                // the session on _other stays.
                var workflow = Workflow(new SerialWorkFlowTarget { Serial = "S1" }, new StopDeviceWorkFlowAction());
                workflow.Run();
                Assert.Equal(WorkflowStatus.Succeeded, workflow.Status);
                Assert.DoesNotContain(session, RealtimeAlarming.Sessions);
                Assert.Contains(other, RealtimeAlarming.Sessions);
                // Readings sent after the stop are not added to the ended session.
                Send(_logger, -1);
                Assert.Single(session.Dataset.Readings);
            }
            finally
            {
                // The other session is stopped even if an assertion fails.
                RealtimeAlarming.StopSession(other);
            }
        }

        [Fact]
        public void RealtimeSessions_CheckOnlyTheRulesOnTheirOwnDevice()
        {
            var rule = new AlarmRule { Name = "Hot", ActionFrequency = AlarmActionFrequency.EveryReading };
            rule.AlarmConditions[0].ConditionDevice = new ConditionDevice(_logger);
            rule.AlarmConditions[0].Reading = 8;
            rule.AlarmConditions[0].Amount = 0;
            // Both sessions hold the same rule, whose condition names _logger; only one alarm for
            // the rule is logged.
            RealtimeDataset first = Session(_logger, rule), second = Session(_other, rule);
            try
            {
                _logger.StartRealtime(60);
                _other.StartRealtime(60);
                Send(_logger, 9);
                Send(_other, 5);
                Assert.Single(RealtimeAlarming.AlarmLog, e => e.AlarmRule == rule);
            }
            finally
            {
                RealtimeAlarming.StopSession(first);
                RealtimeAlarming.StopSession(second);
            }
        }

        /// <summary>
        /// Always throws, so every attempt fails; Interlocked keeps the count exact should Execute
        /// run on several threads at once.
        /// </summary>
        private class FailingAction : MultipleDeviceWorkFlowAction
        {
            public int Attempts;
            public override string Name => "Failing";
            public override WorkFlowAction Clone() => new FailingAction();
            protected override void Execute(Device device, WorkFlow workflow)
            {
                Interlocked.Increment(ref Attempts);
                throw new InvalidOperationException("No answer");
            }
        }

        /// <summary>
        /// Collects the message ProcessException produces for each exception inside the workflow's
        /// last exception.
        /// </summary>
        private class RecordingFailureAction : WorkflowFailureAction
        {
            public readonly List<string> Messages = new List<string>();
            public override string Name => "Record";
            public override WorkFlowAction Clone() => new RecordingFailureAction();
            public override void Execute(WorkFlowExecutionResult result) => ProcessException(result.WorkFlow.LastException, (e, message) => Messages.Add(message));
        }

        [Fact]
        public void Run_FailsAfterItsRetriesAndRunsTheFailureActions()
        {
            var failing = new FailingAction();
            var workflow = Workflow(new SerialWorkFlowTarget { Serial = "S1" }, failing, new StopDeviceWorkFlowAction());
            // Two retries mean 1 + 2 = 3 attempts in all.
            workflow.Settings.IsActionRetryEnabled = true;
            workflow.Settings.ActionRetryCount = 2;
            var recorder = new RecordingFailureAction();
            workflow.FailureActions.Add(recorder);
            RealtimeDataset session = Session(_logger);

            workflow.Run();

            Assert.Equal(3, failing.Attempts);
            Assert.Equal(WorkflowStatus.Failed, workflow.Status);
            // The failing action is recorded with the device it failed on, wrapped in an
            // AggregateException, and its message has the form "<device> - No answer".
            Assert.Same(failing, workflow.LastFailedAction);
            Assert.Same(_logger, ((AggregateException)workflow.LastException).InnerExceptions.OfType<DeviceWorkflowException>().Single().Devices.Single());
            Assert.Equal(new[] { _logger.ToDisplayString() + " - No answer" }, recorder.Messages);
            // The stop action after the failing one never runs, so the session is still open and
            // is stopped here.
            Assert.Contains(session, RealtimeAlarming.Sessions);
            RealtimeAlarming.StopSession(session);
        }

        [Fact]
        public void Scheduler_RunsAWorkflowWhenItsDeviceConnects()
        {
            var workflow = Workflow(new SerialWorkFlowTarget { Serial = "S3" }, new StopDeviceWorkFlowAction());
            // Start hands the workflow list to the scheduler, which reacts to devices joining the
            // registry.
            WorkflowScheduler.Start(new ObservableCollection<WorkFlow> { workflow });
            Device arriving = Logger(DeviceModel.DTXRHT, "S3", "Door");
            RealtimeDataset session = Session(arriving);
            try
            {
                // Adding a device with serial S3 fires the workflow's device-connected trigger,
                // and its stop action ends the session.
                DeviceRegistry.Devices.Add(arriving);
                // Polls up to 100 times 50 ms, 5 seconds, for the scheduler to act.
                for (int i = 0; i < 100 && RealtimeAlarming.Sessions.Contains(session); i++)
                    Thread.Sleep(50);
                Assert.DoesNotContain(session, RealtimeAlarming.Sessions);
            }
            finally
            {
                // Disabling the workflow keeps it from acting on later tests' devices.
                workflow.Enabled = false;
                DeviceRegistry.Devices.Remove(arriving);
            }
        }

        [Fact]
        public void Scheduler_RunsAWorkflowAtItsTriggerTime()
        {
            // The trigger tests the hour and minute it fires in, so its time stays inside one minute.
            DateTime time = DateTime.Now.AddSeconds(2);
            // For example, 10:00:58 becomes 10:01:00, the start of the next minute.
            if (time.Second > 56)
                time = time.AddSeconds(60 - time.Second);
            var trigger = TimeTrigger(Recurrence.OneOff, time);
            // The trigger was made without setters, so its target is written straight into the
            // base class field.
            typeof(WorkFlowTrigger).GetField("_Target", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(trigger, new SerialWorkFlowTarget { Serial = "S1" });
            var workflow = Workflow(new SerialWorkFlowTarget { Serial = "S1" }, new StopDeviceWorkFlowAction());
            workflow.Triggers[0] = trigger;
            trigger.IsEnabled = true;
            RealtimeDataset session = Session(_logger);
            WorkflowScheduler.Start(new ObservableCollection<WorkFlow> { workflow });
            try
            {
                // Polls up to 200 times 50 ms, 10 seconds, for the trigger time to arrive.
                for (int i = 0; i < 200 && RealtimeAlarming.Sessions.Contains(session); i++)
                    Thread.Sleep(50);
                Assert.DoesNotContain(session, RealtimeAlarming.Sessions);
            }
            finally
            {
                workflow.Enabled = false;
                RealtimeAlarming.StopSession(session);
            }
        }

        [Fact]
        public void EmailSubstitutions_NameTheTriggeringDevices()
        {
            var trigger = new DeviceConnectedWorkFlowTrigger { Target = new AllDevicesWorkFlowTarget() };
            // _logger appears in both results, yet its serial and ID are listed once, while the
            // trigger name is repeated for each result.
            var results = new[] { new TriggerExecutionResult(trigger, new[] { _logger, _other }), new TriggerExecutionResult(trigger, new[] { _logger }) };
            Func<string, string> sub = name => SendEmailWorkFlowAction.Replacements.Single(r => r.Name == name).GetSub(results);
            // Values are joined with the current culture's list separator followed by a space.
            string separator = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture.TextInfo.ListSeparator + " ";

            Assert.Equal("S1" + separator + "S2", sub("<Device Serial Number>"));
            Assert.Equal("Freezer" + separator + "Lab", sub("<Device ID>"));
            Assert.Equal(trigger.Name + separator + trigger.Name, sub("<Trigger Name>"));
        }

        [Fact]
        public void UsageCounters_AreReadBackFromXml()
        {
            // With wraparound supported and enabled, both starts below count as wrap starts.
            _logger.Features.HasWraparound = true;
            _logger.IsWrapEnabled = true;
            var info = new LoggerInfoUsageStatistic { Model = (int)DeviceModel.DTXRHT };
            info.UpdateInfoStart(_logger, UsageStatistics.UsageStatistics.StartType.QuickStart);
            info.UpdateInfoStart(_logger, UsageStatistics.UsageStatistics.StartType.RealTimeStart);
            info.ChannelStats.Add(new ChannelInfoUsageStatistic());
            info.ChannelStats[0].UpdateValues(4.5);
            info.ChannelStats[0].UpdateValues(-2);

            var read = XMLSerializationHelpers.Deserialize<LoggerInfoUsageStatistic>(XMLSerializationHelpers.Serialize(info));

            Assert.Equal(1, read.QuickStartCount);
            Assert.Equal(1, read.RealTimeStartCount);
            Assert.Equal(2, read.WrapStarts);
            // Both starts voted for the same reading-rate item, so there is a single vote with a
            // count of 2.
            Assert.Equal("60", read.ReadingRate.Votes.Single().Item);
            Assert.Equal(2, read.ReadingRate.Votes.Single().Count);
            ChannelInfoUsageStatistic channel = read.ChannelStats.Single();
            // After 4.5 and -2, the channel has a count of 2, a minimum of -2, a maximum of 4.5
            // and a sum of 2.5, all kept through the XML round trip.
            Assert.Equal(new[] { 2, -2, 4.5, 2.5 }, new[] { channel.Count, channel.Min, channel.Max, channel.Sum });
        }
    }
}
