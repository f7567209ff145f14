// Stand-in for the device library: a logger channel as plain data (units, resolution, alarm
// settings). Event and state channels are the digital kinds.
using System;
using VelleNix.Units;

namespace VelleNix.Channels
{
    [Serializable]
    public class Channel
    {
        /// <summary>A channel measuring in a sensor unit; thermocouple voltages display as °C.</summary>
        public Channel(Unit sensorUnit)
        {
            SensorUnit = sensorUnit;
            HasThermocouple = sensorUnit is TCVolts || sensorUnit is TCMillivolts || sensorUnit is TCMicrovolts;
            DisplayUnit = HasThermocouple ? TemperatureC.Instance : sensorUnit;
            Resolution = Math.Pow(10, -sensorUnit.RoundDigits);
        }

        public string Name { get; set; } = string.Empty;

        public string Description { get; set; } = string.Empty;

        public bool Enabled { get; set; } = true;

        public bool CanBeDisabled { get; set; } = true;

        public Unit SensorUnit { get; }

        public Unit DisplayUnit { get; set; }

        /// <summary>The smallest step of a reading, in the sensor unit.</summary>
        public double Resolution { get; set; }

        public bool HasThermocouple { get; }

        /// <summary>A logger channel carries alarm settings, off until set.</summary>
        public AlarmSettings AlarmSettings { get; set; } = new AlarmSettings();

        public bool HasAlarmSettings
        {
            get { return AlarmSettings != null; }
        }

        /// <summary>The alarm settings as the configuration parameter the device stores them in.</summary>
        public AlarmSettings AlarmSettingsConfigParameter
        {
            get { return AlarmSettings; }
        }
    }

    /// <summary>A digital input counting events.</summary>
    [Serializable]
    public class EventChannel : Channel
    {
        public EventChannel(Unit sensorUnit)
            : base(sensorUnit)
        {
        }
    }

    /// <summary>A digital input recording an on/off state.</summary>
    [Serializable]
    public class StateChannel : Channel
    {
        public StateChannel(Unit sensorUnit)
            : base(sensorUnit)
        {
        }
    }

    [Serializable]
    public class AlarmSettings
    {
        public AlarmStatus Status { get; } = new AlarmStatus();
    }

    [Serializable]
    public class AlarmStatus
    {
        public bool IsEnabled { get; set; }
    }

    /// <summary>Alarm settings of the loggers that keep them on a separate display board.</summary>
    [Serializable]
    public class BoardWAlarmSettingsParameter : AlarmSettings
    {
    }
}
