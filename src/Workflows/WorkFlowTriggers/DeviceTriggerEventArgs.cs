using System;
using VelleNix;

namespace LORRIRIA.Workflows.WorkFlowTriggers
{
    /// <summary>
    /// event arguments for trigger events
    /// </summary>
    public class DeviceTriggerEventArgs : EventArgs
    {
        public DeviceTriggerEventArgs(VelleNix.Device device)
        {
            Device = device;
        }

        /// <summary>
        /// Gets or sets the device.
        /// </summary>
        /// <value>The device.</value>
        public VelleNix.Device Device { get; private set; }
    }
}
