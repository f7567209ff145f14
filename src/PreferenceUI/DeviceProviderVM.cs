/*
 * Wraps a communication device provider for display. DeviceProviderVM reads the provider's name,
 * hardware name, attached-device count and enabled flag from the provider on every get.
 * DeviceProviderVMFactory returns MiWiManagerVM for a MiWiManager and the plain wrapper for any
 * other provider.
 */
using VelleNix.Communications;
using MTCommon;

namespace LORRIRIA.PreferenceUI
{
    public class DeviceProviderVM:NotifyPropertyChangedBase
    {
        private DeviceProviderBase _provider;

        internal DeviceProviderVM(DeviceProviderBase provider)
        {
            Provider = provider;
        }

        internal DeviceProviderBase Provider
        {
            get { return _provider; }
            private set { _provider = value; }
        }

        public string HardwareName { get { return Provider.HardwareName; } }
        public string Name { get { return Provider.Name; } }
        public int ConnectedDevices { get { return Provider.AttachedDevices; } }
        public bool Enabled { get { return Provider.Enabled; } }

    }

    public static class DeviceProviderVMFactory
    {
        internal static DeviceProviderVM GetVM(DeviceProviderBase provider)
        {
            if (provider is MiWiManager)
                return new MiWiManagerVM(provider as MiWiManager);
            else
                return new DeviceProviderVM(provider);
        }
    }
}
