namespace LORRIRIA.Workflows
{
    #region Using Statements
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using MTCommon;
    using VelleNix;
    using LORRIRIA.Workflows.WorkFlowActions;
    using LORRIRIA.Workflows.WorkFlowTriggers;
    #endregion Using Statements

    public enum WorkflowStatus
    {
        Idle,
        Running,
        Succeeded,
        Failed
    }

    /// <summary>
    /// Runs its actions, in order, on the devices its triggers pick. An action that fails is tried
    /// again as often as the settings allow; if it still fails, the workflow stops there, records the
    /// action and its exception, and runs its failure actions. Saved through ISerializable.
    /// </summary>
    [Serializable]
    public class WorkFlow : NotifyPropertyChangedBase, ISerializable
    {
        private const string NameString = "Name";
        private const string EnabledString = "Enabled";
        private const string TriggersString = "Triggers";
        private const string ActionsString = "Actions";
        private const string OverrideDefaultSettingsString = "OverrideDefaultSettings";
        private const string SettingsString = "Settings";

        private readonly object _runLock = new object();
        private string _name;
        private bool _enabled;
        private WorkflowStatus _status;
        private DateTime? _nextRunTime;

        public WorkFlow()
        {
            Triggers = new List<WorkFlowTrigger>();
            Actions = new List<WorkFlowAction>();
            Settings = new WorkflowSettings();
            FailureActions = new List<WorkflowFailureAction> { new NotificationWorkflowFailureAction(), new EmailWorkflowFailureAction() };
        }

        protected WorkFlow(SerializationInfo info, StreamingContext context) : this()
        {
            foreach (SerializationEntry entry in info)
            {
                switch (entry.Name)
                {
                    case NameString:
                        _name = info.GetString(entry.Name);
                        break;
                    case EnabledString:
                        _enabled = info.GetBoolean(entry.Name);
                        break;
                    case TriggersString:
                        Triggers = (List<WorkFlowTrigger>)info.GetValue(entry.Name, typeof(List<WorkFlowTrigger>));
                        break;
                    case ActionsString:
                        Actions = (List<WorkFlowAction>)info.GetValue(entry.Name, typeof(List<WorkFlowAction>));
                        break;
                    case OverrideDefaultSettingsString:
                        OverrideDefaultSettings = info.GetBoolean(entry.Name);
                        break;
                    case SettingsString:
                        Settings = (WorkflowSettings)info.GetValue(entry.Name, typeof(WorkflowSettings));
                        break;
                }
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (value == _name) return;
                _name = value;
                OnPropertyChanged(NameString);
            }
        }

        /// <summary>
        /// Switches the triggers on or off with the workflow, so a disabled workflow's device
        /// triggers raise nothing.
        /// </summary>
        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                foreach (var trigger in Triggers)
                    trigger.IsEnabled = value;
                if (value == _enabled) return;
                _enabled = value;
                OnPropertyChanged(EnabledString);
                UpdateNextRunTime();
            }
        }

        public WorkflowStatus Status
        {
            get { return _status; }
            private set
            {
                if (value == _status) return;
                _status = value;
                OnPropertyChanged(nameof(Status));
            }
        }

        /// <summary>
        /// The next time one of the time triggers fires; null when the workflow is disabled or no
        /// time trigger fires again.
        /// </summary>
        public DateTime? NextRunTime
        {
            get { return _nextRunTime; }
            private set
            {
                if (value == _nextRunTime) return;
                _nextRunTime = value;
                OnPropertyChanged(nameof(NextRunTime));
            }
        }

        public List<WorkFlowTrigger> Triggers { get; private set; }

        public List<WorkFlowAction> Actions { get; private set; }

        /// <summary>
        /// Run when an action fails for good: the notice in the main window's log and the e-mail to
        /// the settings' recipients. Not saved.
        /// </summary>
        public IList<WorkflowFailureAction> FailureActions { get; private set; }

        /// <summary>
        /// Whether Settings apply rather than Preferences.DefaultWorkflowSettings.
        /// </summary>
        public bool OverrideDefaultSettings { get; set; }

        public WorkflowSettings Settings { get; set; }

        public WorkflowSettings EffectiveSettings
        {
            get { return OverrideDefaultSettings ? Settings : Preferences.DefaultWorkflowSettings; }
        }

        public WorkFlowAction LastFailedAction { get; private set; }

        public Exception LastException { get; private set; }

        public void UpdateNextRunTime()
        {
            var times = Triggers.OfType<TimeWorkFlowTrigger>().Select(a => a.GetNextTriggerTime()).Where(a => a != DateTime.MinValue).ToArray();
            NextRunTime = Enabled && times.Length > 0 ? times.Min() : (DateTime?)null;
        }

        /// <summary>
        /// Runs the actions now on the devices the triggers' targets pick, as a run by hand does.
        /// </summary>
        public void Run()
        {
            Run(Triggers.Where(a => a.Target != null).Select(a => new TriggerExecutionResult(a, a.Target.GetTargets().ToArray())).ToArray());
        }

        /// <summary>
        /// Runs the actions for the triggers that passed. Nothing runs when none passed or when the
        /// workflow is running already.
        /// </summary>
        public void Run(IList<TriggerExecutionResult> triggers)
        {
            var passed = triggers.Where(a => a.TriggerPassed).ToList();
            lock (_runLock)
            {
                if (Status == WorkflowStatus.Running || passed.Count == 0)
                    return;
                Status = WorkflowStatus.Running;
            }

            var result = new WorkFlowExecutionResult(this, passed, DateTime.Now);
            var settings = EffectiveSettings;
            int attempts = 1 + (settings.IsActionRetryEnabled ? Math.Max(settings.ActionRetryCount, 0) : 0);
            try
            {
                foreach (WorkFlowAction action in Actions.ToArray())
                {
                    for (int attempt = 1; ; attempt++)
                    {
                        try
                        {
                            action.Execute(result);
                            break;
                        }
                        catch (Exception e)
                        {
                            if (Utils.IsCriticalException(e))
                                throw;
                            if (attempt < attempts)
                                continue;
                            LastFailedAction = action;
                            LastException = e;
                            Status = WorkflowStatus.Failed;
                            RunFailureActions(result);
                            return;
                        }
                    }
                }
                Status = WorkflowStatus.Succeeded;
            }
            finally
            {
                UpdateNextRunTime();
            }
        }

        private void RunFailureActions(WorkFlowExecutionResult result)
        {
            foreach (WorkflowFailureAction failureAction in FailureActions.ToArray())
            {
                try
                {
                    failureAction.Execute(result);
                }
                catch (Exception e)
                {
                    // One failure action that fails does not keep the others from running.
                    if (Utils.IsCriticalException(e))
                        throw;
                    DebugOut.WriteLine(nameof(WorkFlow), e.GetInnerMessage());
                }
            }
        }

        /// <summary>
        /// Whether a trigger of this workflow and one of the other can pick the same device.
        /// </summary>
        public bool ContainsConflictingDevices(WorkFlow other)
        {
            return Triggers.Where(a => a.Target != null).Any(a => other.Triggers.Where(b => b.Target != null).Any(b => a.Target.IsSimilar(b.Target) || b.Target.IsSimilar(a.Target)));
        }

        /// <summary>
        /// A copy with copies of the triggers, actions and settings; not enabled, as a new workflow.
        /// </summary>
        public WorkFlow Clone()
        {
            var copy = new WorkFlow { Name = Name, OverrideDefaultSettings = OverrideDefaultSettings };
            copy.Triggers.AddRange(Triggers.Select(a => a.Clone()));
            copy.Actions.AddRange(Actions.Select(a => a.Clone()));
            copy.Settings = new WorkflowSettings
            {
                IsActionRetryEnabled = Settings.IsActionRetryEnabled,
                ActionRetryCount = Settings.ActionRetryCount,
                IsFailureEmailEnabled = Settings.IsFailureEmailEnabled,
                EmailRecipients = Settings.EmailRecipients == null ? null : Settings.EmailRecipients.ToArray(),
            };
            return copy;
        }

        public override string ToString()
        {
            return Name;
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(NameString, Name);
            info.AddValue(EnabledString, Enabled);
            info.AddValue(TriggersString, Triggers);
            info.AddValue(ActionsString, Actions);
            info.AddValue(OverrideDefaultSettingsString, OverrideDefaultSettings);
            info.AddValue(SettingsString, Settings);
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // The triggers' own state is not saved: they follow the workflow.
            foreach (var trigger in Triggers)
                trigger.IsEnabled = _enabled;
        }
    }
}
