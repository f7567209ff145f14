using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using LORRIRIA.Alarming;
using LORRIRIA.Realtime;
using VelleNix;
using static VelleNix.Device;

namespace LORRIRIA
{
    /// <summary>
    /// The real-time alarm engine: each real-time session's new readings are checked against the
    /// alarm rules; what is met is logged, marked in the datasets and acted on.
    /// </summary>
    public static class RealtimeAlarming
    {
        /// <summary>
        /// Where each device's real-time dataset is to be saved, set before its session starts.
        /// </summary>
        public static readonly List<RealTimeDeviceSaveFolderPair> InitialSaveLocations = new List<RealTimeDeviceSaveFolderPair>();

        public static readonly ObservableCollection<RealtimeDataset> Sessions = new ObservableCollection<RealtimeDataset>();

        public static readonly ObservableCollection<AlarmLogDialogEntry> AlarmLog = new ObservableCollection<AlarmLogDialogEntry>();

        /// <summary>
        /// Whether no-readings conditions are ignored (the alarm log's setting).
        /// </summary>
        public static bool IgnoreNoReadings { get; set; }

        /// <summary>
        /// Raised, on the thread that added the readings, for a rule with a pop-up action.
        /// </summary>
        public static event EventHandler<AlarmLogDialogEntry> PopupRequested;

        /// <summary>
        /// Starts checking a device's real-time readings against the given rules, or against the
        /// saved rules when none are given, until the end time if one is set.
        /// </summary>
        public static RealtimeDataset StartSession(Device device, IEnumerable<AlarmRule> rules, DateTime endTime)
        {
            var dataset = new Dataset(device, device.ReadingRate, new List<ReadingValue>(), true);
            var session = new RealtimeDataset(dataset, endTime);
            // Each session checks only the rules with a condition on its own device.
            dataset.DataPointsAdded += (sender, e) => CheckRules((rules ?? Preferences.AlarmRules).Where(r => r.AlarmConditions.Any(c => c.ConditionDevice != null && c.ConditionDevice.Equals(device))), DateTime.UtcNow);
            // One handler feeds all the device's sessions, so a second session does not add another.
            device.RealtimeReadingsReceived -= AddReadings;
            device.RealtimeReadingsReceived += AddReadings;
            // A device that has gone quiet adds nothing, so no-readings conditions are also checked
            // at its reading rate. Readings, this timer and the stop come on their own threads, so
            // each holds the sessions' lock.
            TimeSpan rate = TimeSpan.FromSeconds(Math.Max(device.ReadingRate.Seconds, 1));
            session.CheckTimer = new Timer(state => { lock (Sessions) CheckRules((rules ?? Preferences.AlarmRules).Where(r => r.AlarmConditions.Any(c => c.IsNoReadingsCheck && c.ConditionDevice.Equals(device))), DateTime.UtcNow); }, null, rate, rate);
            TimeSpan untilEnd = endTime.ToUniversalTime() - DateTime.UtcNow;
            if (untilEnd > TimeSpan.Zero)
                session.StopTimer = new Timer(state => StopSession(session), null, untilEnd, Timeout.InfiniteTimeSpan);
            lock (Sessions)
                Sessions.Add(session);
            return session;
        }

        /// <summary>
        /// Stops the device and ends its session.
        /// </summary>
        public static void StopSession(RealtimeDataset session)
        {
            session.Dataset.Device.Stop();
            EndSessions(session.Dataset.Device);
        }

        /// <summary>
        /// Ends the sessions of a device that has stopped; the program keeps the readings when a
        /// session leaves Sessions.
        /// </summary>
        public static void EndSessions(Device device)
        {
            device.RealtimeReadingsReceived -= AddReadings;
            lock (Sessions)
            {
                foreach (RealtimeDataset session in Sessions.Where(s => s.Dataset.Device == device).ToArray())
                {
                    if (session.StopTimer != null)
                        session.StopTimer.Dispose();
                    session.CheckTimer.Dispose();
                    Sessions.Remove(session);
                }
            }
        }

        private static void AddReadings(object device, IList<ReadingValue> readings)
        {
            lock (Sessions)
            {
                foreach (RealtimeDataset session in Sessions.Where(s => s.Dataset.Device == device).ToArray())
                    session.Dataset.AddReadings(readings);
            }
        }

        /// <summary>
        /// The database folder set for a device's real-time readings, or null.
        /// </summary>
        public static string SaveFolderOf(Device device)
        {
            RealTimeDeviceSaveFolderPair location = InitialSaveLocations.FirstOrDefault(l => l.Device.Equals(device));
            return location == null ? null : location.SaveFolder;
        }

        /// <summary>
        /// Checks the enabled rules against the sessions' readings and carries out the actions of
        /// each rule that is met and due. Returns the log entries made.
        /// </summary>
        public static IList<AlarmLogDialogEntry> CheckRules(IEnumerable<AlarmRule> rules, DateTime now)
        {
            var entries = new List<AlarmLogDialogEntry>();
            foreach (AlarmRule rule in rules.Where(r => r.Enabled).ToArray())
            {
                var conditions = rule.AlarmConditions.Select(c => Evaluate(c, now)).ToList();
                bool met = rule.AllConditions ? conditions.All(c => c.IsMet) : conditions.Any(c => c.IsMet);
                if (!met)
                {
                    rule.HasTriggered = false;
                    continue;
                }
                if (!IsActionDue(rule, now))
                    continue;

                rule.HasTriggered = true;
                rule.LastTrigger = now;
                var entry = new AlarmLogDialogEntry(rule, now, conditions.Where(c => c.IsMet).ToList());
                foreach (AlarmConditionViewModel condition in entry.Conditions)
                    condition.AnnotateDataset(rule.Name);
                // Readings and the rule timer check from their own threads; the log window shares
                // this lock.
                lock (AlarmLog)
                    AlarmLog.Add(entry);
                RunActions(rule, entry);
                entries.Add(entry);
            }
            return entries;
        }

        private static bool IsActionDue(AlarmRule rule, DateTime now)
        {
            switch (rule.ActionFrequency)
            {
                case AlarmActionFrequency.Once:
                    return !rule.HasTriggered;
                case AlarmActionFrequency.Custom:
                    double period = new AlarmCondition { Amount = rule.CustomAlarmActionTime, Interval = rule.CustomAlarmActionInterval }.GetTimeThresholdInSeconds();
                    return (now - rule.LastTrigger).TotalSeconds >= period;
                default:
                    return true;
            }
        }

        private static AlarmConditionViewModel Evaluate(AlarmCondition condition, DateTime now)
        {
            var results = new List<MetAlarmCondition>();
            if (condition.ConditionDevice != null)
            {
                foreach (RealtimeDataset session in Sessions.Where(s => condition.ConditionDevice.Equals(s.Dataset.Device)))
                {
                    MetAlarmCondition result = Check(condition, session.Dataset, now, session.OpenedUtc);
                    if (result != null)
                        results.Add(result);
                }
            }
            return new AlarmConditionViewModel(condition, results.Count > 0, results);
        }

        /// <summary>
        /// A no-readings check is met when no reading came for the condition's time since the last
        /// reading or, before the first, since the session opened; "changes by"
        /// when the last two readings differ by the condition's value or more; above and below
        /// when the readings have stayed beyond the value for the condition's time.
        /// </summary>
        private static MetAlarmCondition Check(AlarmCondition condition, Dataset dataset, DateTime now, DateTime openedUtc)
        {
            int last = dataset.Readings.Count - 1;
            double seconds = condition.GetTimeThresholdInSeconds();
            if (condition.IsNoReadingsCheck)
            {
                if (IgnoreNoReadings)
                    return null;
                DateTime lastTime = last >= 0 ? dataset.Readings[last].TimeStamp : openedUtc;
                return (now - lastTime.ToUniversalTime()).TotalSeconds >= seconds ? new NoReadingsMetAlarmCondition(dataset, last) : null;
            }
            if (last < 0)
                return null;

            int channel = condition.ConditionIndex;
            Func<int, double> value = i => DatasetConversionHelper.ConvertSingleReading(i, dataset, channel, condition.Unit, 0.0);
            if (condition.Threshold == AlarmRuleThreshold.ChangesBy)
                return last > 0 && Math.Abs(value(last) - value(last - 1)) >= condition.Reading
                    ? new ChangesByMetAlarmCondition(dataset, last, channel, condition.Unit) : null;

            Func<int, bool> beyond = i => condition.Threshold == AlarmRuleThreshold.Above ? value(i) > condition.Reading : value(i) < condition.Reading;
            int first = last + 1;
            while (first > 0 && beyond(first - 1))
                first--;
            if (first > last || (dataset.Readings[last].TimeStamp - dataset.Readings[first].TimeStamp).TotalSeconds < seconds)
                return null;
            return new ThresholdMetAlarmCondition(dataset, last, channel, condition.Unit);
        }

        /// <summary>
        /// Mails the rule's name and what was met, off the readings' thread; a mail that cannot be
        /// sent is shown in the status line.
        /// </summary>
        private static void SendEmail(Email.Contact contact, AlarmRule rule, AlarmLogDialogEntry entry)
        {
            string body = string.Join(Environment.NewLine, entry.Conditions.SelectMany(c => c.Results).Select(r => r.ToString()));
            System.Threading.Tasks.Task.Factory.StartNew(() => ShowFailureInStatus(() => Email.EmailHelper.Send(contact.Email, rule.Name, body, false)));
        }

        /// <summary>
        /// Runs an action; one that fails is shown in the status line.
        /// </summary>
        private static void ShowFailureInStatus(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                if (Utils.IsCriticalException(e))
                    throw;
                MainWindow.WriteStatus(e.GetInnerMessage());
            }
        }

        private static void RunActions(AlarmRule rule, AlarmLogDialogEntry entry)
        {
            foreach (AlarmAction action in rule.Actions)
            {
                switch (action.Action)
                {
                    case AlarmRuleAction.Popup:
                        PopupRequested?.Invoke(null, entry);
                        break;
                    case AlarmRuleAction.Email:
                        if (action.Contact != null)
                            SendEmail(action.Contact, rule, entry);
                        break;
                    case AlarmRuleAction.RunProgram:
                        if (!string.IsNullOrWhiteSpace(action.ExecutablePath))
                            ShowFailureInStatus(() => Process.Start(action.ExecutablePath));
                        break;
                }
            }
        }
    }
}
