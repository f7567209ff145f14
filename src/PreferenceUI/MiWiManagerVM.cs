using VelleNix.Communications;

namespace LORRIRIA.PreferenceUI
{
    /// <summary>
    /// Provider row of the wireless network manager.
    /// </summary>
    public class MiWiManagerVM : DeviceProviderVM
    {
        internal MiWiManagerVM(MiWiManager manager)
            : base(manager)
        {
        }
    }
}
