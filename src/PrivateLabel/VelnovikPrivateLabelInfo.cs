namespace LORRIRIA.PrivateLabel
{
    /// <summary>
    /// The program's own label: every device model is supported under its own name. Only what the
    /// build needs so far; the branding brings the rest.
    /// </summary>
    public sealed class VelnovikPrivateLabelInfo : PrivateLabelInfo
    {
        private VelnovikPrivateLabelInfo()
        {
            SupportUnlabeledDevices = true;
        }

        public static VelnovikPrivateLabelInfo Instance { get; } = new VelnovikPrivateLabelInfo();

        public override string ExeName { get { return DefaultAssembly; } }

        public override string CompanyCode { get { return string.Empty; } }
    }
}
