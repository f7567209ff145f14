// Stand-in for the device library: a data logger as plain data. Its model information and
// configuration round-trip through the byte blocks ModelInfo and Configuration (this stand-in's
// own layout). There is no hardware: Start/Stop/StartRealtime only switch its real-time mode, and
// readings handed to it in that mode are raised as the readings it sends.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using VelleNix.Channels;
using VelleNix.Units;

namespace VelleNix
{
    [Serializable]
    public class Device
    {
        public enum DeviceModel
        {
            Unknown,
            DTXRHT,
            DTXLoc,
            EL_USB_1_PRO_RTD_CG,
            EL_USB_2_REMOTE_RTD_PRO_CG,
            MX300RC,
            MX304RC
        }

        public enum SpecialDeviceType
        {
            None,
            Thermocouple
        }

        public enum DevicePushbuttonType
        {
            None,
            ToggledStartStop,
            Rising
        }

        public enum TriggerType
        {
            None,
            Threshold,
            Shock
        }

        public enum ReadingStatus
        {
            Normal,
            NoSensor
        }

        [Serializable]
        public class TriggerFeatures
        {
            public bool HasTrigger { get; set; }

            public TriggerType TriggerType { get; set; }
        }

        [Serializable]
        public class DeviceFeatures
        {
            public bool RequiresCalibration { get; set; }

            public bool HasPushButtonStart { get; set; }

            public DevicePushbuttonType PushbuttonType { get; set; }

            public bool HasWraparound { get; set; }

            public bool HasStopDate { get; set; }

            public bool HasPassword { get; set; }

            public SpecialDeviceType DeviceType { get; set; }

            public TriggerFeatures TriggerFeatures { get; } = new TriggerFeatures();
        }

        [Serializable]
        public class TriggerStatus
        {
            public bool IsHighTriggerEnabled { get; set; }

            public bool IsLowTriggerEnabled { get; set; }

            public bool IsXAxisTriggerEnabled { get; set; }

            public bool IsYAxisTriggerEnabled { get; set; }

            public bool IsZAxisTriggerEnabled { get; set; }
        }

        [Serializable]
        public class DeviceTriggerSettings
        {
            public TriggerStatus Status { get; } = new TriggerStatus();
        }

        [Serializable]
        public class ModelInformationData
        {
            public DeviceModel Model { get; set; }

            public Version Revision { get; set; }
        }

        /// <summary>A reading interval.</summary>
        [Serializable]
        public class ReadingRateInfo
        {
            public ReadingRateInfo(double seconds)
            {
                Seconds = seconds;
            }

            public double Seconds { get; }

            public override string ToString()
            {
                return Seconds < 1 ? (Seconds * 1000) + " ms" : TimeSpan.FromSeconds(Seconds).ToString();
            }
        }

        /// <summary>One channel's value in a reading.</summary>
        [Serializable]
        public struct ReadingData
        {
            public ReadingData(double value, ReadingStatus status)
            {
                Value = value;
                Status = status;
            }

            public double Value { get; }

            public ReadingStatus Status { get; }
        }

        /// <summary>One reading: a time stamp and a value for every channel of the device.</summary>
        [Serializable]
        public class ReadingValue
        {
            public ReadingValue(DateTime timeStamp, IList<ReadingData> channelValues)
            {
                TimeStamp = timeStamp;
                ChannelValues = channelValues;
            }

            public DateTime TimeStamp { get; }

            public IList<ReadingData> ChannelValues { get; }
        }

        private bool _isRealtime;

        protected Device(byte[] modelInfo, byte[] configuration)
        {
            ReadModelInfo(modelInfo);
            if (configuration != null)
                ReadConfiguration(configuration);
        }

        /// <summary>A device of a model with the stand-in's default layout: one temperature channel.</summary>
        protected Device(DeviceModel model)
        {
            ModelInformation.Model = model;
            ModelInformation.Revision = new Version(1, 0);
            Name = model.ToString();
            Channels.Add(new Channel(TemperatureC.Instance) { Description = UnitType.Temperature.ToString() });
        }

        public string Name { get; private set; }

        public string Description { get; private set; }

        public string SerialNumber { get; set; } = string.Empty;

        public string ID { get; set; } = string.Empty;

        public ModelInformationData ModelInformation { get; } = new ModelInformationData();

        public DeviceFeatures Features { get; } = new DeviceFeatures();

        public DeviceTriggerSettings TriggerSettings { get; } = new DeviceTriggerSettings();

        public IList<Channel> Channels { get; } = new List<Channel>();

        public ThermocoupleType ThermocoupleType { get; set; }

        public ReadingRateInfo ReadingRate { get; set; } = new ReadingRateInfo(60);

        public DateTime StartDate { get; set; } = Extensions.MTEPOCH;

        public DateTime StopDate { get; set; } = Extensions.MTEPOCH;

        public DateTime CalibrationDate { get; set; } = Extensions.MTEPOCH;

        public bool IsPasswordSet { get; set; }

        public bool IsWrapEnabled { get; set; }

        public bool IsPushbuttonEnabled { get; set; }

        public int Readings { get; set; }

        public int TriggerCount { get; set; }

        public int Wraps { get; set; }

        /// <summary>Whether the device is attached through a port; a virtual device never is.</summary>
        public bool COMConnected { get; set; }

        /// <summary>Raised with the readings the device sends while it runs in real time.</summary>
        [field: NonSerialized]
        public event EventHandler<IList<ReadingValue>> RealtimeReadingsReceived;

        /// <summary>Model, revision, features and the sensor unit of each channel.</summary>
        public byte[] ModelInfo
        {
            get
            {
                return Write(w =>
                {
                    w.Write((ushort)ModelInformation.Model);
                    w.Write((byte)ModelInformation.Revision.Major);
                    w.Write((byte)ModelInformation.Revision.Minor);
                    bool[] flags = { Features.RequiresCalibration, Features.HasPushButtonStart, Features.HasWraparound, Features.HasStopDate, Features.HasPassword, Features.TriggerFeatures.HasTrigger };
                    w.Write((byte)flags.Select((f, i) => f ? 1 << i : 0).Sum());
                    w.Write((byte)Features.PushbuttonType);
                    w.Write((byte)Features.TriggerFeatures.TriggerType);
                    w.Write((byte)Channels.Count);
                    foreach (Channel channel in Channels)
                        w.Write(channel.SensorUnit.GetType().Name);
                });
            }
        }

        /// <summary>The settings a start writes to the device.</summary>
        public byte[] Configuration
        {
            get
            {
                return Write(w =>
                {
                    w.Write(Name ?? string.Empty);
                    w.Write(Description ?? string.Empty);
                    w.Write(SerialNumber ?? string.Empty);
                    w.Write(ID ?? string.Empty);
                    w.Write(ReadingRate.Seconds);
                    w.Write(StartDate.ToBinary());
                    w.Write(StopDate.ToBinary());
                    w.Write(CalibrationDate.ToBinary());
                    w.Write((byte)ThermocoupleType);
                    w.Write(IsWrapEnabled);
                    w.Write(IsPushbuttonEnabled);
                    w.Write(IsPasswordSet);
                    foreach (Channel channel in Channels)
                    {
                        w.Write(channel.Enabled);
                        w.Write(channel.Name ?? string.Empty);
                    }
                });
            }
        }

        public static Device CreateVirtualDevice(DeviceModel model)
        {
            return new Device(model);
        }

        public static Device CreateVirtualDevice(byte[] modelInfo, byte[] configuration)
        {
            return new Device(modelInfo, configuration);
        }

        public void SetName(string name)
        {
            Name = name;
        }

        public void SetDescription(string description)
        {
            Description = description;
        }

        public string ToDisplayString()
        {
            return string.IsNullOrEmpty(ID) ? string.Format("{0} {1}", Name, SerialNumber) : string.Format("{0} ({1} {2})", ID, Name, SerialNumber);
        }

        public void WaitUntilNotBusy()
        {
        }

        public void Start()
        {
            _isRealtime = false;
        }

        public void Stop()
        {
            _isRealtime = false;
        }

        public void StartRealtime(int intervalSeconds)
        {
            _isRealtime = true;
        }

        /// <summary>Readings as the hardware sends them; only a device running in real time sends any.</summary>
        public void ReceiveRealtimeReadings(IList<ReadingValue> readings)
        {
            if (_isRealtime)
                RealtimeReadingsReceived?.Invoke(this, readings);
        }

        /// <summary>
        /// Reads downloaded data: each reading holds one little-endian Int32 count per enabled
        /// channel, scaled by the channel resolution; Int32.MinValue means no sensor.
        /// </summary>
        public Dataset TranslateDataToReading(byte[] data, bool realTime, DateTime? firstReadingTime)
        {
            Channel[] enabled = Channels.Where(c => c.Enabled).ToArray();
            DateTime time = firstReadingTime ?? StartDate;
            List<ReadingValue> readings = new List<ReadingValue>();
            for (int at = 0; enabled.Length > 0 && at + 4 * enabled.Length <= data.Length; time = time.AddSeconds(ReadingRate.Seconds))
            {
                ReadingData[] values = new ReadingData[Channels.Count];
                for (int i = 0; i < Channels.Count; i++)
                {
                    int raw = Channels[i].Enabled ? BitConverter.ToInt32(data, at) : int.MinValue;
                    at += Channels[i].Enabled ? 4 : 0;
                    values[i] = raw == int.MinValue ? new ReadingData(0, ReadingStatus.NoSensor) : new ReadingData(raw * Channels[i].Resolution, ReadingStatus.Normal);
                }
                readings.Add(new ReadingValue(time, values));
            }
            return new Dataset(this, ReadingRate, readings, realTime);
        }

        private static byte[] Write(Action<BinaryWriter> write)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8))
                    write(writer);
                return stream.ToArray();
            }
        }

        private void ReadModelInfo(byte[] modelInfo)
        {
            using (BinaryReader r = new BinaryReader(new MemoryStream(modelInfo), Encoding.UTF8))
            {
                ModelInformation.Model = (DeviceModel)r.ReadUInt16();
                ModelInformation.Revision = new Version(r.ReadByte(), r.ReadByte());
                int flags = r.ReadByte();
                Features.RequiresCalibration = (flags & 1) != 0;
                Features.HasPushButtonStart = (flags & 2) != 0;
                Features.HasWraparound = (flags & 4) != 0;
                Features.HasStopDate = (flags & 8) != 0;
                Features.HasPassword = (flags & 16) != 0;
                Features.TriggerFeatures.HasTrigger = (flags & 32) != 0;
                Features.PushbuttonType = (DevicePushbuttonType)r.ReadByte();
                Features.TriggerFeatures.TriggerType = (TriggerType)r.ReadByte();
                int count = r.ReadByte();
                for (int i = 0; i < count; i++)
                {
                    string unitName = r.ReadString();
                    Unit unit = Unit.AllUnits.FirstOrDefault(u => u.GetType().Name == unitName) ?? Units.None.Instance;
                    Channel channel = unit.Base == UnitBase.Pulse ? new EventChannel(unit) : unit.Base == UnitBase.State ? new StateChannel(unit) : new Channel(unit);
                    channel.Description = unit.Type.ToString();
                    Channels.Add(channel);
                }
            }
            Name = ModelInformation.Model.ToString();
            Features.DeviceType = Channels.Any(c => c.HasThermocouple) ? SpecialDeviceType.Thermocouple : SpecialDeviceType.None;
        }

        private void ReadConfiguration(byte[] configuration)
        {
            using (BinaryReader r = new BinaryReader(new MemoryStream(configuration), Encoding.UTF8))
            {
                Name = r.ReadString();
                Description = r.ReadString();
                SerialNumber = r.ReadString();
                ID = r.ReadString();
                ReadingRate = new ReadingRateInfo(r.ReadDouble());
                StartDate = DateTime.FromBinary(r.ReadInt64());
                StopDate = DateTime.FromBinary(r.ReadInt64());
                CalibrationDate = DateTime.FromBinary(r.ReadInt64());
                ThermocoupleType = (ThermocoupleType)r.ReadByte();
                IsWrapEnabled = r.ReadBoolean();
                IsPushbuttonEnabled = r.ReadBoolean();
                IsPasswordSet = r.ReadBoolean();
                foreach (Channel channel in Channels)
                {
                    channel.Enabled = r.ReadBoolean();
                    channel.Name = r.ReadString();
                }
            }
        }
    }

    public enum ThermocoupleType
    {
        None,
        J,
        K,
        T,
        E,
        R,
        S,
        B,
        N
    }

    /// <summary>A device reached over the wireless network, which may be claimed by another host.</summary>
    [Serializable]
    public class MiWiDevice : Device
    {
        public MiWiDevice(DeviceModel model)
            : base(model)
        {
        }

        public bool IsMine { get; set; }
    }

    public static class DeviceType
    {
        public const Device.DeviceModel MODEL_47402 = (Device.DeviceModel)47402;
    }
}
