using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using VelleNix;
using MTCommon;

namespace LORRIRIA.Workflows.WorkFlowTargets
{
    /// <summary>
    /// base class for workflow targets. Each target serves as a <see cref="VelleNix.Device"/> evaluator
    /// </summary>
    public abstract class WorkFlowTarget : NotifyPropertyChangedBase, IComparable, ISerializable
    {
        protected WorkFlowTarget()
        {
        }

        protected WorkFlowTarget(SerializationInfo info, StreamingContext context)
        {
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public abstract string Name { get; }

        /// <summary>
        /// Determines whether the specified device should be included in this work flow.
        /// </summary>
        /// <param name="d">The device to evaluate.</param>
        /// <returns></returns>
        public abstract bool IncludeInRule(VelleNix.Device d);

        /// <summary>
        /// Clones this instance
        /// </summary>
        /// <returns>clone</returns>
        public abstract WorkFlowTarget Clone();

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        public abstract string GetDescription();

        /// <summary>
        /// Determines whether [is similar] [the specified target].
        /// </summary>
        /// <param name="target">The target.</param>
        /// <returns></returns>
        public abstract bool IsSimilar(WorkFlowTarget target);

        /// <summary>
        /// Gets the short name.
        /// </summary>
        /// <value>The short name.</value>
        public virtual string ShortName
        {
            // Subclasses with a long Name can override this. The default repeats Name.
            get { return this.Name; }
        }

        /// <summary>
        /// Compares the current instance with another object of the same type and returns an integer that indicates whether the current instance precedes, follows, or occurs in the same position in the sort order as the other object.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer that indicates the relative order of the objects being compared. The return value has these meanings: Value Meaning Less than zero This instance precedes <paramref name="obj"/> in the sort order. Zero This instance occurs in the same position in the sort order as <paramref name="obj"/>. Greater than zero This instance follows <paramref name="obj"/> in the sort order. 
        /// </returns>
        /// <param name="obj">An object to compare with this instance. </param>
        /// <exception cref="T:System.ArgumentException"><paramref name="obj"/> is not the same type as this instance. </exception>
        public int CompareTo(object obj)
        {
            // Null sorts first, so any target follows null.
            if (obj == null)
                return 1;
            // An object that is not a WorkFlowTarget throws InvalidCastException from this cast.
            var other = (WorkFlowTarget)obj;
            // Ordering uses only the culture-sensitive Name. Two targets of one type always
            // compare as zero, whatever their settings.
            return string.Compare(Name, other.Name);
        }

        /// <summary>
        /// Determines whether this instance is valid.
        /// </summary>
        /// <returns></returns>
        public virtual bool IsValid()
        {
            // Subclasses that need settings override this. Targets without settings are always
            // valid.
            return true;
        }

        /// <summary>
        /// Gets the targets.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<VelleNix.Device> GetTargets()
        {
            // The filter is deferred. The registry is read when the result is enumerated, not when
            // GetTargets is called, so callers wanting a fixed set should materialize it.
            return DeviceRegistry.Devices.Where(delegate(VelleNix.Device val)
            {
                // Only devices that are mine and COM-connected ever reach IncludeInRule, so
                // subclasses need not check either condition.
                if (val.IsMine() && val.COMConnected)
                {
                    return this.IncludeInRule(val);
                }

                return false;
            });
        }

        /// <summary>
        /// Populates a <see cref="T:System.Runtime.Serialization.SerializationInfo"/> with the data needed to serialize the target object.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"/> to populate with data.</param><param name="context">The destination (see <see cref="T:System.Runtime.Serialization.StreamingContext"/>) for this serialization.</param><exception cref="T:System.Security.SecurityException">The caller does not have the required permission. </exception>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {

        }
    }
}
