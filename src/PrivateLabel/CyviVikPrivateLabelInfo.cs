using static VelleNix.Device;
using LORRIRIA.PrivateLabel;
using System.Collections;
using System.Collections.Generic;

namespace LORRIRIA.PrivateLabel
{
    /// <summary>
    /// CyviVik Label Information
    /// </summary>
    public sealed class CyviVikPrivateLabelInfo : PrivateLabelInfo
    {
        private static readonly CyviVikPrivateLabelInfo instance;

        /// <summary>
        /// Initializes an instance of the CyviVikPrivateLabelInfo class
        /// </summary>
        static CyviVikPrivateLabelInfo()
        {
            // This runs once, on first use of the class, and it runs the base constructor and
            // therefore the overrides below.
            instance = new CyviVikPrivateLabelInfo();
        }

        /// <summary>
        /// Obtains an instance of the CyviVikPrivateLabelInfo class
        /// </summary>
        public static CyviVikPrivateLabelInfo Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Obtains the technical name of the CyviVik application executable
        /// </summary>
        public override string ExeName { get { return "CyviVik"; } }

        /// <summary>
        /// Obtains the company code for CyviVik
        /// </summary>
        public override string CompanyCode { get { return "SS"; } }

        /// <summary>
        /// Initializes mappings of interface names to display labels, and registers them all
        /// </summary>
        protected override void PopulateInterfaceLabels(IDictionary labels)
        {
            // Both port kinds display the same text in this brand. Adding the same key twice would
            // make Add throw.
            labels.Add(CommunicationDevices.EPOWER_PORT, "Pulse");
            labels.Add(CommunicationDevices.USB_A_PORT, "Pulse");
        }

        /// <summary>
        /// Populates the mapping of device models to function delegates to perform custom labeling of those device models
        /// </summary>
        /// <param name="labels">The lookup table to insert labelings into</param>
        protected override void PopulateDeviceLabeling(IDictionary labels)
        {
            // This class never sets SupportUnlabeledDevices, so these two models are the only
            // supported ones. Both keep the same default name. The delegate renames the device and
            // returns true, so ApplyDeviceLabeling reports it as supported.
            labels.Add(DeviceModel.MX300RC, new DeviceLabelingInfo("Pulse", 
                device => 
                    {
                        device.SetName("Pulse");
                        device.SetDescription(Properties.PrivateLabelRes.PulseDescCyviVik);
                        return true;
                    }));
            labels.Add(DeviceModel.MX304RC, new DeviceLabelingInfo("Pulse", 
                device => 
                    {
                        device.SetName("Pulse");
                        device.SetDescription(Properties.PrivateLabelRes.PulseDescCyviVik);
                        return true;
                    }));
        }
    }
}
