using System;

namespace LORRIRIA.PrivateLabel
{
    public sealed class DeviceLabelingInfo
    {
        /// <summary>
        /// The name given for the device model when it is registered.
        /// </summary>
        public string DefaultName { get; private set; }
        /// <summary>
        /// Applied to a device to set its name and description. Every delegate shown returns true.
        /// </summary>
        public Func<VelleNix.Device, bool> Label { get; private set; }
    }
}
