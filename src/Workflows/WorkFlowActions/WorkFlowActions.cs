/*
 * Concrete workflow actions: three act on the devices that a workflow's triggers report (a plain
 * start, a real-time start and a stop), and one failure action shows a failed workflow's errors in
 * the main window's log. Each device action waits for the device to be idle, issues its command
 * and writes an audit trail line naming the workflow; the two start actions also record usage
 * statistics. The real-time start first registers a save folder for each device and has the main
 * window process the devices on the UI thread before handing on to the base Execute. It is the
 * only one of these actions that stores serialized state.
 */
namespace LORRIRIA.Workflows.WorkFlowActions
{
    #region Using Statements
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Windows;
    using VelleNix;
    using MTCommon.Extensions;
    using LORRIRIA.Downloads;
    using LORRIRIA.ExchangeLink;
    using LORRIRIA.Exceptions;
    using LORRIRIA.Email;
    using LORRIRIA.Helper_Classes;
    using LORRIRIA.Properties;
    using LORRIRIA.Security;
    using LORRIRIA.UsageStatistics;
    using LORRIRIA.Workflows.WorkFlowTriggers;
    #endregion Using Statements

    [Serializable]
    public class QuickStartDeviceWorkFlowAction : MultipleDeviceWorkFlowAction
    {
        public QuickStartDeviceWorkFlowAction()
        {
        }

        /// <summary>
        /// Nothing is read back, because the action has no state of its own.
        /// </summary>
        protected QuickStartDeviceWorkFlowAction(SerializationInfo info, StreamingContext context)
        {
        }

        #region Properties

        public override string Name
        {
            get { return LORRIRIA.Properties.WorkflowsRes.QuickStartActionName; }
        }

        #endregion Properties

        protected override void Execute(Device d, WorkFlow workflow)
        {
            // Waits for any operation already running on the device to end before sending the
            // start command.
            d.WaitUntilNotBusy();
            d.Start();
            StatisticsManager.UsageStats.AppendStartStatistics(d, UsageStatistics.StartType.QuickStart);

            // The inner Format places the workflow name and the action's format string; the result
            // is formatted again with serial number and ID, so braces in the workflow name are
            // doubled to reach the text as typed.
            Secure.WriteToAuditTrail(string.Format(string.Format(AuditTrailRes.WorkflowPerformedActionFormat, workflow.Name.Replace("{", "{{").Replace("}", "}}"), AuditTrailRes.StartedDeviceFormat), d.SerialNumber, d.ID));
        }

        public override WorkFlowAction Clone()
        {
            return new QuickStartDeviceWorkFlowAction();
        }
    }

    [Serializable]
    public partial class RealTimeStartDeviceWorkFlowAction : MultipleDeviceWorkFlowAction
    {
        #region Fields

        private const string DatabaseFolderPropertyString = "DatabaseFolder";

        private string _databaseFolder;

        #endregion Fields

        #region Constructors

        public RealTimeStartDeviceWorkFlowAction()
        {
        }

        /// <summary>
        /// Restores only DatabaseFolder; if the entry is missing, the folder stays null.
        /// </summary>
        private RealTimeStartDeviceWorkFlowAction(SerializationInfo info, StreamingContext context) :
            this()
        {
            SerializationInfoEnumerator enumerator = info.GetEnumerator();

            while (enumerator.MoveNext())
            {
                SerializationEntry field = enumerator.Current;

                if (field.Name == DatabaseFolderPropertyString) DatabaseFolder = info.GetString(field.Name);
            }
        }

        #endregion Constructors

        #region Properties

        public override string Name
        {
            get { return LORRIRIA.Properties.WorkflowsRes.RealTimeActionName; }
        }

        public string DatabaseFolder
        {
            get { return _databaseFolder; }
            set
            {
                // Static Equals handles a null on either side, so setting from or to null does not
                // throw.
                if (Equals(_databaseFolder, value))
                    return;
                _databaseFolder = value;
                OnPropertyChanged(DatabaseFolderPropertyString);
            }
        }

        #endregion Properties

        #region Methods

        public override void Execute(WorkFlowExecutionResult result)
        {
            // DistinctDevices is a deferred query, so each use below reads the triggers again and
            // removes duplicates again.
            var devices = result.DistinctDevices;
            // Assigns default save location to device.
            var folder = DatabaseFolder;

            // Drops any save-location pairs already held for this run's devices, then adds one
            // pair per device with this action's folder, which may be null. ToArray finishes the
            // query before anything is removed from the same collection.
            foreach (var val in RealtimeAlarming.InitialSaveLocations.Where(a => devices.Any(b => b.Equals(a.Device))).ToArray())
                RealtimeAlarming.InitialSaveLocations.Remove(val);

            foreach (var device in devices)
            {
                RealtimeAlarming.InitialSaveLocations.Add(new RealTimeDeviceSaveFolderPair(device, folder));
            }

            // Wait blocks the workflow thread until the main window has processed the devices on
            // the UI thread, so that step is complete before the base Execute runs.
            UITaskFactoryHelper.UIFactory.StartNew(() =>
                {
                    MainWindow mw = (Application.Current as App).PrimaryWindow;
                    mw.ProcessRealTimeDevices(devices, null, DateTimeExtensions.MinValueUTC);
                }).Wait();
            
            base.Execute(result);
        }

        protected override void Execute(Device device, WorkFlow workflow)
        {
            device.WaitUntilNotBusy();
            // Reading rate in whole seconds, at least 1: a Seconds value of 0 gives 1, and 30
            // gives 30.
            int rate = (int)Math.Max(device.ReadingRate.Seconds, 1);
            device.StartRealtime(rate);
            // Uses the same doubled-brace format as the quick start, with the current local time
            // as a third argument.
            Secure.WriteToAuditTrail(string.Format(
                string.Format(AuditTrailRes.WorkflowPerformedActionFormat, workflow.Name.Replace("{", "{{").Replace("}", "}}"), AuditTrailRes.StartedDeviceInRealTimeFormat),
                device.SerialNumber, device.ID, DateTime.Now.ToString()));
            StatisticsManager.UsageStats.AppendStartStatistics(device, UsageStatistics.StartType.RealTimeStart);
        }

        public override WorkFlowAction Clone()
        {
            return new RealTimeStartDeviceWorkFlowAction { DatabaseFolder = DatabaseFolder };
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(DatabaseFolderPropertyString, DatabaseFolder);
        }

        #endregion Methods
    }

    [Serializable]
    public class StopDeviceWorkFlowAction : MultipleDeviceWorkFlowAction
    {
        public StopDeviceWorkFlowAction()
        {
        }

        protected StopDeviceWorkFlowAction(SerializationInfo info, StreamingContext context)
        {
        }

        #region Properties

        public override string Name
        {
            get { return LORRIRIA.Properties.WorkflowsRes.StopActionName; }
        }

        #endregion Properties

        protected override void Execute(Device d, WorkFlow workflow)
        {
            d.WaitUntilNotBusy();
            d.Stop();
            // Ends the device's real-time alarming sessions after the stop command has been sent.
            RealtimeAlarming.EndSessions(d);
            Secure.WriteToAuditTrail(string.Format(string.Format(AuditTrailRes.WorkflowPerformedActionFormat, workflow.Name.Replace("{", "{{").Replace("}", "}}"), AuditTrailRes.StoppedDeviceFormat), d.SerialNumber, d.ID));
        }

        public override WorkFlowAction Clone()
        {
            return new StopDeviceWorkFlowAction();
        }
    }

    public class NotificationWorkflowFailureAction : WorkflowFailureAction
    {
        #region Properties

        public override string Name
        {
            get { return LORRIRIA.Properties.Resources.ShowOnScreenNotification; }
        }

        #endregion Properties

        /// <summary>
        /// Errors are gathered on the calling thread and then handed to the UI thread without
        /// waiting, so Execute can return before they appear. With no LastException the list stays
        /// empty and nothing is logged; an aggregate yields one log entry per inner failure.
        /// </summary>
        public override void Execute(WorkFlowExecutionResult result)
        {
            var workflow = result.WorkFlow;
            var lastFailedAction = workflow.LastFailedAction;
            var errorHeader = string.Format(LORRIRIA.Properties.WorkflowsRes.ActionFailedErrorFormat, workflow.Name, lastFailedAction.Name);
            var notifications = new List<MTError>();

            ProcessException(workflow.LastException,
                (e, d) =>
                {
                    notifications.Add(new MTError(errorHeader, e, String.Empty, d));
                });

            UITaskFactoryHelper.UIFactory.StartNew(() =>
            {
                var window = Application.Current.MainWindow as MainWindow;
                foreach (var notification in notifications)
                {
                    window.AppendLogError(notification);
                }
            });
        }

        public override WorkFlowAction Clone()
        {
            return new NotificationWorkflowFailureAction();
        }
    }
}
