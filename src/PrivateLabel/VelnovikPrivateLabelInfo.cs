namespace LORRIRIA.PrivateLabel
{
    /// <summary>
    /// The program's own label, used unless another brand is chosen: every device model is
    /// supported under its own name, interfaces keep their hardware names, and there is no cloud
    /// service.
    /// </summary>
    public sealed class VelnovikPrivateLabelInfo : PrivateLabelInfo
    {
        private static readonly VelnovikPrivateLabelInfo instance;

        static VelnovikPrivateLabelInfo()
        {
            instance = new VelnovikPrivateLabelInfo();
        }

        private VelnovikPrivateLabelInfo()
        {
            SupportUnlabeledDevices = true;
            CompanyName = "Velnovik";
            SoftwareTitle = "LORRIRIA";
            DirectoryRelativePath = @"Velnovik\LORRIRIA";
            CanImportMtb = true;
        }

        public static VelnovikPrivateLabelInfo Instance
        {
            get { return instance; }
        }

        public override string ExeName
        {
            get { return "LORRIRIA"; }
        }

        public override string CompanyCode
        {
            get { return "VELNOVIK"; }
        }
    }
}
