using VelleNix;
using static VelleNix.Device;
using MTCommon;
using LORRIRIA.Properties;

namespace LORRIRIA.Alarming
{
    /// <summary>
    /// Names the device a condition watches by model and serial. Only the constructor that takes a
    /// Device fills the ID.
    /// </summary>
    public class ConditionDevice : NotifyPropertyChangedBase
    {
        #region Fields

        private Device device;
        private string serialNum = string.Empty;
        private string id = string.Empty;

        #endregion //Fields

        #region Constructor
        /// <summary>
        /// dev must not be null. Serial and ID are taken from it.
        /// </summary>
        internal ConditionDevice(Device dev)
        {
            device = dev;
            serialNum = dev.SerialNumber;
            id = dev.ID;
        }

        /// <summary>
        /// Wraps a new virtual device of the model. A blank serial leaves the virtual device's
        /// serial untouched and stands for any device of that model. The ID stays empty.
        /// </summary>
        internal ConditionDevice(DeviceModel model, string serial) : this(model)
        {
            serialNum = serial;
            if (!string.IsNullOrWhiteSpace(serialNum))
            {
                device.SerialNumber = serialNum;
            }
        }

        internal ConditionDevice(DeviceModel model)
        {
            ChangeDevice(model);
        }

        #endregion //Constructor

        #region Properties
        /// <summary>
        /// Gets the device associated with the circular dependent device
        /// </summary>
        public Device Device { get => device; }

        /// <summary>
        /// Gets the serial number of the ccd
        /// </summary>
        public string Serial { get => serialNum; }

        /// <summary>
        /// Gets the ID of the ccd
        /// </summary>
        public string ID { get => id; }

        /// <summary>
        /// Simple way to show the device name for the ccd
        /// </summary>
        public string SimpleName
        {
            get
            {
                // A short form is used only when both serial and ID are present.
                if (!string.IsNullOrWhiteSpace(serialNum) && !string.IsNullOrWhiteSpace(id))
                {
                    return string.Format(@"{0} - {1}", serialNum, id);
                }
                return this.ToString();
            }
        }

        #endregion //Properties

        #region Methods

        /// <summary>
        /// Changes the device and notifies a property change.
        /// </summary>
        /// <param name="model">The model to switch to</param>
        internal void ChangeDevice(DeviceModel model)
        {
            // Serial and ID fields are not changed, so a serial given before is not applied to the
            // new device.
            device = Device.CreateVirtualDevice(model);
            OnPropertyChanged(nameof(Device));
        }

        /// <summary>
        /// Compares object equality
        /// </summary>
        /// <param name="obj">other device</param>
        /// <returns>True if equal, False if otherwise</returns>
        public override bool Equals(object obj)
        {
            // Two ConditionDevices match on model and serial; two without a Device on serial. The
            // ID is not compared.
            if (obj is ConditionDevice)
            {
                ConditionDevice compare = obj as ConditionDevice;
                if (device?.ModelInformation.Model != compare.device?.ModelInformation.Model)
                    return false;
                return compare.Serial.Equals(Serial);
            }
            else if (obj is Device)
            {
                Device compare = obj as Device;
                if (device.ModelInformation.Model != compare.ModelInformation.Model)
                    return false;

                // A blank serial matches every device of the same model.
                if (!string.IsNullOrWhiteSpace(Serial))
                    return compare.SerialNumber.Equals(Serial);
                else
                    return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>hashcode int</returns>
        public override int GetHashCode()
        {
            // From the serial alone, which Equals compares and which never changes.
            return Serial?.GetHashCode() ?? 0;
        }

        /// <summary>
        /// Overridden to string method
        /// </summary>
        /// <returns>Device as a string</returns>
        public override string ToString()
        {
            // The format depends on which of serial and ID are present. With neither, the text
            // covers any device of the model.
            if (device != null)
            {
                bool hasSerial = !string.IsNullOrWhiteSpace(serialNum);
                bool hasID = !string.IsNullOrWhiteSpace(id);
                if (hasSerial && hasID)
                    return string.Format(LORRIRIA.Properties.AlarmRuleRes.LoggerAlarmConditionFormat, serialNum, device.Name, id);
                else if (hasID)
                    return string.Format(@"{0} - {1}", device.Name, id);
                else if (hasSerial)
                    return string.Format(LORRIRIA.Properties.AlarmRuleRes.DeviceAlarmConditionFormat, serialNum, device.Name);
                else
                    return string.Format(LORRIRIA.Properties.AlarmRuleRes.AnyDeviceAlarmConditionFormat, device.Name);
            }
            return Resources.UnknownDevice;
        }
        #endregion //Methods
    }
}
