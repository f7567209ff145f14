using System;
using System.Runtime.Serialization;
using VelleNix;

namespace LORRIRIA.Workflows.WorkFlowTriggers
{
    [Serializable]
    public abstract class SingleDoubleWorkFlowTrigger : SyncWorkFlowTrigger
    {
        /// <summary>
        /// The value property string
        /// </summary>
        private const string ValuePropertyString = "Value";
        /// <summary>
        /// The value
        /// </summary>
        private double _Value;

        /// <summary>
        /// Initializes a new instance of the <see cref="SingleDoubleWorkFlowTrigger" /> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected SingleDoubleWorkFlowTrigger(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Data without a "Value" entry leaves Value at 0.
            foreach (SerializationEntry entry in info)
            {
                // Value
                if (entry.Name == ValuePropertyString)
                {
                    // The setter calls the virtual UpdateDescription before any derived
                    // constructor body runs, so an override sees its own fields still unset.
                    this.Value = info.GetDouble(entry.Name);
                }
            }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public double Value
        {
            get { return this._Value; }
            set
            {
                // This is an exact comparison. NaN never equals itself, so assigning NaN always
                // raises the change and updates the description.
                if (value == this._Value) return;
                this._Value = value;
                this.OnPropertyChanged(ValuePropertyString);
                this.UpdateDescription();
            }
        }

        /// <summary>
        /// Populates a <see cref="T:System.Runtime.Serialization.SerializationInfo"/> with the data needed to serialize the target object.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"/> to populate with data.</param>
        /// <param name="context">The destination (see <see cref="T:System.Runtime.Serialization.StreamingContext"/>) for this serialization.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base data is written first. The key must match ValuePropertyString, which the
            // deserialization constructor reads.
            base.GetObjectData(info, context);

            info.AddValue(ValuePropertyString, this.Value);
        }
    }
}
