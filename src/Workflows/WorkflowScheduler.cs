/*
 * One timer drives a repeated scan of the enabled workflows, and every scan runs under one lock.
 * Each scan subscribes and unsubscribes the asynchronous triggers, starts the time triggers that
 * are due and arms the timer for the earliest next time, at most ten seconds away. Start must run
 * first: it stores the list and creates the timer. Asynchronous triggers call OnTriggered, which
 * looks up their workflow under the same lock and then runs it on the calling thread.
 */
namespace LORRIRIA.Workflows
{
    #region Using Statements
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using VelleNix;
    using LORRIRIA.Workflows.WorkFlowTriggers;
    using WPFLocalizeExtension.Engine;
    #endregion Using Statements

    /// <summary>
    /// Runs the enabled workflows when their triggers fire: a time trigger at its next trigger time,
    /// a device-connected trigger when a device appears in DeviceRegistry.Devices. The workflows are
    /// looked at again at least every few seconds, so changes to the list take effect without a
    /// restart.
    /// </summary>
    public static class WorkflowScheduler
    {
        private static readonly TimeSpan MaxWait = TimeSpan.FromSeconds(10);
        private static readonly object _lock = new object();
        /// <summary>
        /// This caches the next due time of each time trigger between scans, so the time is worked
        /// out again only after the trigger fires. DateTime.MinValue means the trigger has no next
        /// time.
        /// </summary>
        private static readonly Dictionary<TimeWorkFlowTrigger, DateTime> _nextTimes = new Dictionary<TimeWorkFlowTrigger, DateTime>();
        /// <summary>
        /// This is replaced whole on each scan and compared with the new set, so a trigger kept
        /// across scans stays subscribed exactly once.
        /// </summary>
        private static Dictionary<AsyncWorkFlowTrigger, WorkFlow> _listened = new Dictionary<AsyncWorkFlowTrigger, WorkFlow>();
        /// <summary>
        /// The list is enumerated again on every scan, so changes to a live collection are picked
        /// up.
        /// </summary>
        private static IEnumerable<WorkFlow> _workflows;
        private static Timer _timer;

        public static void Start(IEnumerable<WorkFlow> workflows)
        {
            lock (_lock)
            {
                _workflows = workflows;
                // A timer built this way has an infinite due time, so it never fires until Update
                // arms it with Change.
                if (_timer == null)
                    _timer = new Timer(_ => Update());
            }
            Update();
        }

        private static void Update()
        {
            lock (_lock)
            {
                // Ten seconds is the default wake time; any earlier next trigger time pulls it
                // closer.
                DateTime wake = DateTime.Now + MaxWait;
                try
                {
                    var enabled = _workflows.Where(a => a.Enabled).ToArray();

                    var listen = new Dictionary<AsyncWorkFlowTrigger, WorkFlow>();
                    foreach (var workflow in enabled)
                        foreach (var trigger in workflow.Triggers.OfType<AsyncWorkFlowTrigger>())
                            listen[trigger] = workflow;
                    // If two enabled workflows share a trigger, the later workflow in the list
                    // wins in the new map.
                    foreach (var trigger in _listened.Keys.Except(listen.Keys))
                        trigger.Triggered -= OnTriggered;
                    foreach (var trigger in listen.Keys.Except(_listened.Keys))
                        trigger.Triggered += OnTriggered;
                    _listened = listen;

                    var timed = enabled.SelectMany(a => a.Triggers.OfType<TimeWorkFlowTrigger>().Where(b => b.IsEnabled).Select(b => Tuple.Create(a, b))).ToArray();
                    // ToArray is needed because the loop removes from the same dictionary whose
                    // keys it reads.
                    foreach (var trigger in _nextTimes.Keys.Except(timed.Select(a => a.Item2)).ToArray())
                        _nextTimes.Remove(trigger);
                    foreach (var pair in timed)
                    {
                        DateTime next;
                        if (!_nextTimes.TryGetValue(pair.Item2, out next))
                            next = _nextTimes[pair.Item2] = pair.Item2.GetNextTriggerTime();
                        // Take a trigger due at 09:00 and a scan at 09:00:01: the scan fires the
                        // trigger and stores the next time that GetNextTriggerTime returns.
                        if (next != DateTime.MinValue && next <= DateTime.Now)
                        {
                            Fire(pair.Item1, pair.Item2);
                            next = _nextTimes[pair.Item2] = pair.Item2.GetNextTriggerTime();
                        }
                        if (next != DateTime.MinValue && next < wake)
                            wake = next;
                    }
                }
                catch (Exception e)
                {
                    // Errors that are not critical are only logged, and the timer is still armed,
                    // so scheduling goes on.
                    if (Utils.IsCriticalException(e))
                        throw;
                    DebugOut.WriteLine(nameof(WorkflowScheduler), e.GetInnerMessage());
                }
                // A second late, so that the trigger's own test finds the clock in its minute.
                TimeSpan due = wake - DateTime.Now + TimeSpan.FromSeconds(1);
                // The timer fires once per arming (its period is infinite), and a past due time is
                // clamped to zero. For example, a wake time 10 s ahead gives a due time of 11 s.
                _timer.Change(due > TimeSpan.Zero ? due : TimeSpan.Zero, Timeout.InfiniteTimeSpan);
            }
        }

        private static void Fire(WorkFlow workflow, SyncWorkFlowTrigger trigger)
        {
            // The workflow runs on a task, so the scan does not hold the lock while it runs. The
            // thread's UI culture is set to the localization culture first.
            Task.Factory.StartNew(() =>
            {
                Thread.CurrentThread.CurrentUICulture = LocalizeDictionary.Instance.Culture;
                workflow.Run(new[] { trigger.Test() });
            });
        }

        /// <summary>
        /// Raised on a pool thread by the trigger.
        /// </summary>
        private static void OnTriggered(object sender, DeviceTriggerEventArgs e)
        {
            // The lookup happens under the lock but the run does not. A trigger that a scan has
            // just dropped, or a disabled workflow, is ignored.
            WorkFlow workflow;
            lock (_lock)
                _listened.TryGetValue((AsyncWorkFlowTrigger)sender, out workflow);
            if (workflow != null && workflow.Enabled)
                workflow.Run(new[] { new TriggerExecutionResult((WorkFlowTrigger)sender, new[] { e.Device }) });
        }
    }
}
