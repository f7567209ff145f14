/*
 * Pairs a default name with a callback that takes a device and returns a bool; both are fixed at
 * construction.
 */
using System;

namespace LORRIRIA.PrivateLabel
{
    public sealed class DeviceLabelingInfo
    {
        public DeviceLabelingInfo(string defaultName, Func<VelleNix.Device, bool> label)
        {
            DefaultName = defaultName;
            Label = label;
        }

        public string DefaultName { get; private set; }
        public Func<VelleNix.Device, bool> Label { get; private set; }
    }
}
