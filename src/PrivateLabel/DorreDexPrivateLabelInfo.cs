/*
 * Supplies one label's settings as a single shared instance: its executable name, its company
 * code, one interface label mapping and naming rules for each device model. The Populate overrides
 * add entries to the dictionaries they are given. The device rules map a device model to a
 * DeviceLabelingInfo whose callback sets the device's name and, for one model, its description.
 */
using System.Collections;
using System.Collections.Generic;

using LORRIRIA.PrivateLabel;

namespace LORRIRIA.PrivateLabel
{
    public sealed class DorreDexPrivateLabelInfo : PrivateLabelInfo
    {
        /// <summary>
        /// Built once by the static constructor; Instance always returns this same object.
        /// </summary>
        private static readonly DorreDexPrivateLabelInfo instance;
        static DorreDexPrivateLabelInfo()
        {
            instance = new DorreDexPrivateLabelInfo();
        }
        
        public static DorreDexPrivateLabelInfo Instance
        {
            get
            {
                return instance;
            }
        }

        public override string ExeName
        {
            get { return "DorreDex Logger"; }
        }

        public override string CompanyCode
        {
            get { return "DORREDEX"; }
        }

        /// <summary>
        /// Maps the interface label key "VelleNix" to the reseller name "DorreDex".
        /// </summary>
        protected override void PopulateInterfaceLabels(IDictionary labels)
        {
            labels.Add("VelleNix", "DorreDex");
        }

        protected override void PopulateDeviceLabeling(IDictionary labels)
        {
            // ALL DTX DEVICES EXCEPT DTX Locator
            labels.Add(VelleNix.Device.DeviceModel.DTXRHT, new DeviceLabelingInfo("DTX", (d) =>
            {
                // Even major revisions get the temperature/humidity name and odd ones the
                // temperature/pressure name; e.g. revision 2.x is named ComDeviceNames.DTX_RHT and
                // revision 3.x is named "DTX".
                if (d.ModelInformation.Revision.Major % 2 == 0)
                {
                    d.SetName(ComDeviceNames.DTX_RHT);
                    d.SetDescription("DorreDex Temperature/Relative Humidity");
                }
                else
                {
                    d.SetName("DTX");
                    d.SetDescription("DorreDex Temperature/Pressure");
                }
                return true;
            }));

            // DTX LOCATOR
            labels.Add(VelleNix.Device.DeviceModel.DTXLoc, new DeviceLabelingInfo("DTX Locator", (d) =>
            {
                d.SetName("DTX Locator");
                return true;
            }));
        }
    }
}
