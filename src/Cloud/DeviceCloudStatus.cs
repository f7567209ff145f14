using VelleNix;

namespace LORRIRIA
{
    /// <summary>
    /// Whether a device sends its readings to the cloud. Only a label with a cloud service has
    /// cloud devices; the service itself is never contacted from here.
    /// </summary>
    internal static class DeviceCloudStatus
    {
        internal static bool IsCloudEnabled(Device device)
        {
            return PrivateLabel.PrivateLabel.LabelingInformation.CloudInfo.HasCloudService;
        }
    }
}
