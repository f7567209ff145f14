namespace LORRIRIA.PrivateLabel
{
    /// <summary>
    /// Device names that labels give to models.
    /// </summary>
    public static class ComDeviceNames
    {
        public const string DTX_RHT = "DTX RHT";
    }

    /// <summary>
    /// Hardware names of the interface ports devices are attached through, as labels map them.
    /// </summary>
    public static class CommunicationDevices
    {
        public const string EPOWER_PORT = "ePower";
        public const string USB_A_PORT = "USB-A";
    }
}
