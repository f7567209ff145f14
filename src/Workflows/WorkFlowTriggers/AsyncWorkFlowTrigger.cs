/*
 * Base for triggers that fire asynchronously: a subclass passes a device to OnTriggered, which
 * ignores it unless IsEnabled is true and TestTarget accepts it, then invokes every Triggered
 * handler on one background task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using VelleNix;
using WPFLocalizeExtension.Engine;

namespace LORRIRIA.Workflows.WorkFlowTriggers
{
    /// <summary>
    /// Async Trigger class
    /// </summary>
    public abstract class AsyncWorkFlowTrigger : WorkFlowTrigger
    {
        /// <summary>
        /// Triggered event handler
        /// </summary>
        public event EventHandler<DeviceTriggerEventArgs> Triggered;

        protected AsyncWorkFlowTrigger()
        {
        }

        protected AsyncWorkFlowTrigger(AsyncWorkFlowTrigger trigger) : base(trigger)
        {
        }

        protected AsyncWorkFlowTrigger(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Called when [triggered].
        /// </summary>
        /// <param name="d">The d.</param>
        protected void OnTriggered(VelleNix.Device d)
        {
            if (!this.IsEnabled || !this.TestTarget(d))
                return;
            // Copying the delegate first keeps a handler removed after the null check from leaving
            // the task with null.
            var t = this.Triggered;
            if (t != null)
            {
                Task.Factory.StartNew(() =>
                {
                    // Gives the task thread the localization engine's culture before handlers run,
                    // so resources they read use it.
                    Thread.CurrentThread.CurrentUICulture = LocalizeDictionary.Instance.Culture;
                    t(this, new DeviceTriggerEventArgs(d));
                });
            }
        }
    }
}
