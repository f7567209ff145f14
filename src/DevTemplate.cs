/*
 * Pairs a display name with a VelleNix Device and serializes the pair by hand through
 * ISerializable. Only the name and the device's ModelInfo and Configuration byte arrays are
 * stored.
 */
using System;
using System.Runtime.Serialization;
using System.Text;
using VelleNix;

namespace LORRIRIA
{
    [Serializable]
    public partial class DevTemplate : ISerializable
    {
        private string name;
        private Device device;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public Device Device
        {
            get { return device; }
            set { device = value; }
        }

        public DevTemplate()
        {
        }

        /// <summary>
        /// Reads back the three keys written by GetObjectData, so the key strings must match
        /// exactly. The device comes back as a virtual device built from the two stored arrays.
        /// </summary>
        private DevTemplate(SerializationInfo info, StreamingContext context)
            : this()
        {
            Name = info.GetString("Device_Template_Name");

            byte[] modelInfo = (byte[])info.GetValue("Model_Info", typeof(byte[]));
            byte[] configuration = (byte[])info.GetValue("Configuration", typeof(byte[]));

            Device = Device.CreateVirtualDevice(modelInfo, configuration);
        }

        public override string ToString()
        {
            return Name;
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            info.AddValue("Device_Template_Name", Name);
            info.AddValue("Model_Info", Device.ModelInfo);
            info.AddValue("Configuration", Device.Configuration);
        }
    }
}
