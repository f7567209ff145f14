/*
 * Defines the base for workflow triggers, which pick devices through a target, and a result type
 * that records which devices a trigger picked. Setters skip unchanged values and raise change
 * notifications, and setting Target also refreshes the description through an overridable hook.
 * The base class serializes only Target, so enabled state is not persisted by it. Triggers sort by
 * Name.
 */
using VelleNix;
using MTCommon;
using System;
using System.Runtime.Serialization;

namespace LORRIRIA.Workflows.WorkFlowTriggers
{
    public class TriggerExecutionResult
    {
        /// <summary>
        /// The trigger passed when it picked at least one device.
        /// </summary>
        public TriggerExecutionResult(WorkFlowTrigger trigger, System.Collections.Generic.IList<VelleNix.Device> devices)
        {
            Trigger = trigger;
            Devices = devices;
            // This is fixed at construction: an empty list gives false, and a null list throws
            // here.
            TriggerPassed = devices.Count > 0;
        }

        public WorkFlowTrigger Trigger { get; private set; }
        public System.Collections.Generic.IList<VelleNix.Device> Devices { get; private set; }
        public bool TriggerPassed { get; private set; }
    }

    public abstract class WorkFlowTrigger : NotifyPropertyChangedBase, IComparable, ISerializable
    {
        private const string TargetPropertyString = nameof(Target);

        private string _Description;

        /// <summary>
        /// The target WorkFlowTarget of this WorkFlowTrigger
        /// </summary>
        private Workflows.WorkFlowTargets.WorkFlowTarget _Target;
        private bool _isEnabled;

        protected WorkFlowTrigger()
        {
        }

        /// <summary>
        /// Copies the settings of a trigger, with a copy of its target.
        /// </summary>
        protected WorkFlowTrigger(WorkFlowTrigger trigger)
        {
            // Uses the target's Clone instead of the same reference, and a null target stays null;
            // assigning through the property also runs UpdateDescription.
            this.Target = trigger.Target == null ? null : trigger.Target.Clone();
            this.IsEnabled = trigger.IsEnabled;
        }

        protected WorkFlowTrigger(SerializationInfo info, StreamingContext context)
        {
            // Scanning the entries instead of calling GetValue directly lets data without a Target
            // entry leave Target null instead of throwing.
            foreach (SerializationEntry e in info)
            {
                if (e.Name == nameof(Target))
                {
                    this.Target = (WorkFlowTargets.WorkFlowTarget)info.GetValue(e.Name, typeof(WorkFlowTargets.WorkFlowTarget));
                }
            }
        }

        public abstract string Name { get; }

        //Used to create a clone of the trigger
        public abstract WorkFlowTrigger Clone();

        public string Description
        {
            get
            {
                // Description is recomputed on every read; the base hook does nothing, so
                // subclasses that set Description inside it notify only when the text changes.
                UpdateDescription();
                return _Description;
            }
            protected set
            {
                if (value == _Description) return;
                _Description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        /// <summary>
        /// The target WorkFlowTarget of this WorkFlowTrigger
        /// </summary>
        public Workflows.WorkFlowTargets.WorkFlowTarget Target
        {
            get { return _Target; }
            set
            {
                // Assigning the current target again raises no notification and skips the
                // description update.
                if (value == _Target) return;
                _Target = value;
                UpdateDescription();
                OnPropertyChanged(TargetPropertyString);
            }
        }

        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }

            set
            {
                if (_isEnabled.Equals(value))
                {
                    return;
                }

                _isEnabled = value;
                OnPropertyChanged("IsEnabled");
            }
        }

        public int CompareTo(object obj)
        {
            if (obj == null) return 1;
            // An object that is not a trigger makes this cast throw, and the culture-sensitive
            // String.Compare sorts a null name before any other name.
            WorkFlowTrigger other = (WorkFlowTrigger)obj;
            return String.Compare(this.Name, other.Name);
        }

        public virtual bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// Test to see if this WorkFlowTrigger should apply to the Device d
        /// </summary>
        public bool TestTarget(Device d)
        {
            // Without a target this throws instead of returning false.
            if(Target == null)
            {
                throw new ArgumentNullException(nameof(Target));
            }

            return Target.IncludeInRule(d);
        }

        protected virtual void UpdateDescription()
        {
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // A null target is written as a null value, which the deserializing constructor
            // assigns back.
            info.AddValue(nameof(Target), Target);
        }
    }
}
