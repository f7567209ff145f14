using VelleNix;
using MTCommon;
using System;

namespace LORRIRIA.Cloud
{
    /// <summary>
    /// Representation of a device stored in the Cloud
    /// </summary>
    public class CloudDeviceVM : NotifyPropertyChangedBase
    {
        private bool _isSelected;
        private Device _device;
        private int _readings;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="device"></param>
        /// <param name="readings"></param>
        public CloudDeviceVM(Device device, int readings)
        {
            // The device must not be null, because SerialNumber and ID read from it.
            _device = device;
            _readings = readings;
            // New entries start selected in the list.
            _isSelected = true;
        }

        /// <summary>
        /// Gets whether the device is selected within a list of CloudDevices
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // Equal values return early, so IsSelected is raised only on a real change.
                if (Object.Equals(_isSelected, value))
                {
                    return;
                }
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Gets the serial number of the device
        /// </summary>
        public string SerialNumber
        {
            get { return _device.SerialNumber; }
        }

        /// <summary>
        /// Gets the id of the device.
        /// </summary>
        public string ID
        {
            get { return _device.ID; }
        }

        /// <summary>
        /// Gets the numbers of readings on the device
        /// </summary>
        public int Readings
        {
            get { return _readings; }
        }

        /// <summary>
        /// Method to update the device info.
        /// </summary>
        /// <param name="device"></param>
        public void UpdateDevice(Device device)
        {
            // SerialNumber and ID read from this field, so they return the new device's values on
            // their next read.
            _device = device;
            OnPropertyChanged("SerialNumber");
            OnPropertyChanged("ID");
        }

        /// <summary>
        /// Method to update the number of readings.
        /// </summary>
        /// <param name="readings"></param>
        public void UpdateReadings(int readings)
        {
            // Unlike IsSelected, this raises the change even when the count is unchanged.
            _readings = readings;
            OnPropertyChanged("Readings");
        }

    }
}
