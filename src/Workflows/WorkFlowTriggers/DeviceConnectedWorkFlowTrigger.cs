using System;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.Serialization;
using VelleNix;
using MTControls.Helpers;
using LORRIRIA.Workflows.WorkFlowTargets;
using LORRIRIA.Properties;
namespace LORRIRIA.Workflows.WorkFlowTriggers
{
    [Serializable]
    public class DeviceConnectedWorkFlowTrigger : AsyncWorkFlowTrigger
    {
        /// <summary>
        /// The listener is not serialized. Its initializer runs in every constructor, including the
        /// deserialization one, before Initialize uses it.
        /// </summary>
        [NonSerialized]
        private WeakEventListener.CollectionChangedWeakEventSource _weakListener = new WeakEventListener.CollectionChangedWeakEventSource();
        /// <summary>
        /// Every construction path calls Initialize, so new, cloned and deserialized triggers all
        /// listen to the registry.
        /// </summary>
        public DeviceConnectedWorkFlowTrigger()
        {
            Initialize();
        }

        protected DeviceConnectedWorkFlowTrigger(DeviceConnectedWorkFlowTrigger trigger)
            : base(trigger)
        {
            Initialize();
        }

        /// <summary>
        /// Special constructor for deserialization
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected DeviceConnectedWorkFlowTrigger(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
            Initialize();
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public override string Name
        {
            get { return WorkflowsRes.ConnectTriggerName; }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            this.UpdateDescription();
            // The handler is attached before the source is set.
            this._weakListener.CollectionChanged += this.AttachedDevices_CollectionChanged;
            this._weakListener.SetEventSource(DeviceRegistry.Devices);
        }

        /// <summary>
        /// Handles the CollectionChanged event of the AttachedDevices control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        private void AttachedDevices_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add actions fire. Removals and resets are ignored, and so are replacements,
            // even ones that bring in a new device.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // Get only mine, if the the new items
                foreach (var d in e.NewItems.OfType<VelleNix.Device>().Where(a => a.IsMine()))
                {
                    // The devices are filtered only by IsMine here, not by COMConnected as in
                    // GetTargets. OnTriggered then applies IsEnabled and TestTarget.
                    this.OnTriggered(d);
                }
            }
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public override WorkFlowTrigger Clone()
        {
            // The copy constructor runs Initialize, so the clone gets its own registry
            // subscription.
            return new DeviceConnectedWorkFlowTrigger(this);
        }

        /// <summary>
        /// Updates the description.
        /// </summary>
        protected override void UpdateDescription()
        {
            // A missing target is described in the same way as all devices.
            if (Target == null || 
                (Target is AllDevicesWorkFlowTarget))
            {
                this.Description = WorkflowsRes.ConnectTriggerDescAll;
            }
            else if (Target is DeviceTypeWorkFlowTarget)
            {
                this.Description = string.Format(WorkflowsRes.ConnectTriggerDescType, (Target as DeviceTypeWorkFlowTarget).ModelString);
            }
            else
            {
                // Other targets supply their own text, for example the serial of a
                // SerialWorkFlowTarget.
                this.Description = string.Format(WorkflowsRes.ConnectTriggerDescFormat, Target.GetDescription());
            }
        }
    }
}
