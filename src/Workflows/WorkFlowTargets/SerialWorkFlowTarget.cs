using System;

using System.Runtime.Serialization;
using LORRIRIA.Properties;

namespace LORRIRIA.Workflows.WorkFlowTargets
{
    /// <summary>
    /// Target class that will create a workflow for one specific device with the given serial number.
    /// </summary>
    [Serializable]
    public partial class SerialWorkFlowTarget : WorkFlowTarget, IEquatable<SerialWorkFlowTarget>
    {
        /// <summary>
        /// Serial property
        /// </summary>
        private const string SerialPropertyString = "Serial";

        /// <summary>
        /// Serial field
        /// </summary>
        private string _Serial;

        #region Construction
        public SerialWorkFlowTarget()
        {
        }

        /// <summary>
        /// Deserialization constructor
        /// </summary>
        protected SerialWorkFlowTarget(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Entries are scanned rather than read directly, so data without a "Serial" entry
            // leaves Serial null instead of throwing.
            foreach (SerializationEntry entry in info)
            {
                // Serial
                if (entry.Name == SerialPropertyString)
                {
                    // Assigning through the property raises PropertyChanged during
                    // deserialization.
                    this.Serial = info.GetString(entry.Name);
                }
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public override string Name
        {
            get { return WorkflowsRes.SerialTargetName; }
        }

        /// <summary>
        /// Gets or sets the serial.
        /// </summary>
        /// <value>The serial.</value>
        public string Serial
        {
            get { return this._Serial; }
            set
            {
                // This is an ordinal, case-sensitive check, so changing "ab" to "AB" still raises
                // PropertyChanged even though Equals treats the two as equal.
                if (value == this._Serial) return;
                this._Serial = value;
                this.OnPropertyChanged(SerialPropertyString);
            }
        }

        #endregion

        #region Implementation of WorkFlowTarget
        /// <summary>
        /// Determines whether the specified device should be included in this work flow.
        /// </summary>
        /// <param name="d">The device to evaluate.</param>
        /// <returns></returns>
        public override bool IncludeInRule(VelleNix.Device d)
        {
            // The device's SerialNumber must not be null here. A null Serial matches no device.
            // Case is ignored, so "ab12" matches "AB12".
            return d.SerialNumber.Equals(this.Serial, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        public override string GetDescription()
        {
            return this.Serial;
        }

        /// <summary>
        /// Determines whether this instance is valid.
        /// </summary>
        /// <returns></returns>
        public override bool IsValid()
        {
            // Null, empty and whitespace-only serials are rejected.
            return !string.IsNullOrWhiteSpace(this.Serial);
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <value>The clone.</value>
        public override WorkFlowTarget Clone()
        {
            // The copy shares only the serial string and has no listeners.
            return new SerialWorkFlowTarget {Serial = this.Serial};
        }

        /// <summary>
        /// Determines whether [is similar] [the specified target].
        /// </summary>
        /// <param name="target">The target.</param>
        /// <returns></returns>
        public override bool IsSimilar(WorkFlowTarget target)
        {
            // An all-devices target overlaps every serial target.
            if (target is AllDevicesWorkFlowTarget)
            {
                return true;
            }
            if (target is DeviceAndSerialWorkFlowTarget)
            {
                if (string.Equals((target as DeviceAndSerialWorkFlowTarget).Serial, Serial, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            // Two serial targets overlap when their serials differ only in case.
            if (target is SerialWorkFlowTarget && string.Equals((target as SerialWorkFlowTarget).Serial, this.Serial, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }


            return false;
        }
        #endregion Implementation of WorkFlowTarget

        #region Overrides of WorkFlowTarget

        /// <summary>
        /// Populates a <see cref="T:System.Runtime.Serialization.SerializationInfo"/> with the data needed to serialize the target object.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"/> to populate with data.</param><param name="context">The destination (see <see cref="T:System.Runtime.Serialization.StreamingContext"/>) for this serialization.</param><exception cref="T:System.Security.SecurityException">The caller does not have the required permission. </exception>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The key must stay equal to SerialPropertyString, or the deserialization constructor
            // will not find the value.
            info.AddValue(SerialPropertyString, Serial);
        }

        #endregion Overrides of WorkFlowTarget

        #region Overrides of WorkFlowTarget

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        /// <param name="obj">The object to compare with the current object. </param>
        /// <filterpriority>2</filterpriority>
        public override bool Equals(object obj)
        {
            // Any object that is not a SerialWorkFlowTarget is unequal, including a
            // DeviceAndSerialWorkFlowTarget that IsSimilar accepts.
            return Equals(obj as SerialWorkFlowTarget);
        }

        /// <summary>
        /// Determines whether the specified <see cref="SerialWorkFlowTarget"/> is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="SerialWorkFlowTarget"/> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="SerialWorkFlowTarget"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public bool Equals(SerialWorkFlowTarget other)
        {
            if (other == null)
                return false;

            // The static comparison allows nulls, so two targets with null serials are equal.
            return string.Equals(Serial, other.Serial, StringComparison.OrdinalIgnoreCase);
        }

        #endregion Overrides of WorkFlowTarget
    }
}
