/*
 * Describes one condition of an alarm rule: a device chosen by model and serial, a channel index
 * on that device, a threshold with a reading and unit, and an amount of time given by Amount and
 * Interval. Setting ConditionDevice or ConditionIndex calls UpdateUnits, which rebuilds
 * ChannelUnits from the selected channel's sensor unit and picks a matching Unit. Those setters
 * must therefore run before Unit is assigned if a chosen unit is to be kept. An index one past the
 * last channel marks a check for readings that fail to arrive, and ToString and Equals treat such
 * a condition differently. Custom serialization stores the device as model and serial, and stores
 * the unit either whole or by its base.
 */
using VelleNix.Channels;
using static VelleNix.Device;
using VelleNix.Units;
using MTCommon;
using MTCommon.Extensions;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;

namespace LORRIRIA.Alarming
{
    [Serializable]
    public class AlarmCondition : NotifyPropertyChangedBase, IAlarmPart, ISerializable
    {
        #region Constructor

        /// <summary>
        /// ChannelUnits starts as an empty collection, not null, until UpdateUnits replaces it once
        /// a valid channel is selected.
        /// </summary>
        public AlarmCondition()
        {
            ChannelUnits = new ObservableCollection<Unit>();
        }

        /// <summary>
        /// Reads entries by name in any order and ignores names it does not know. An absent entry
        /// leaves its default, so Amount stays 1. Model, serial and unit data go into locals and
        /// are applied after the loop, because the device needs both model and serial, and a unit
        /// can only be matched once the device and index are in place.
        /// </summary>
        private AlarmCondition(SerializationInfo info, StreamingContext context) : this()
        {
            DeviceModel model = default(DeviceModel);
            string serial = string.Empty;
            bool engineeringUnit = false;
            Unit tempUnit = null;
            UnitBase unitBase = default(UnitBase);

            foreach (SerializationEntry entry in info)
            {
                switch (entry.Name)
                {
                    case "Model":
                        model = (DeviceModel)info.GetValue(entry.Name, typeof(DeviceModel));
                        break;
                    case "Serial":
                        serial = info.GetString(entry.Name);
                        break;
                    case "ConditionIndex":
                        // ConditionDevice is still null at this point, so the UpdateUnits call
                        // inside this setter does nothing.
                        ConditionIndex = info.GetInt32(entry.Name);
                        break;
                    case "PreviousSensorEU":
                        engineeringUnit = info.GetBoolean(entry.Name);
                        break;
                    case "Unit":
                        tempUnit = (Unit)info.GetValue(entry.Name, typeof(Unit));
                        break;
                    case "UnitBase":
                        unitBase = (UnitBase)info.GetValue(entry.Name, typeof(UnitBase));
                        break;
                    case "Threshold":
                        Threshold = (AlarmRuleThreshold)info.GetValue(entry.Name, typeof(AlarmRuleThreshold));
                        break;
                    case "Reading":
                        Reading = info.GetDouble(entry.Name);
                        break;
                    case "Amount":
                        Amount = info.GetInt32(entry.Name);
                        break;
                    case "Interval":
                        Interval = (AlarmRuleThresholdInterval)info.GetValue(entry.Name, typeof(AlarmRuleThresholdInterval));
                        break;
                }
            }

            // The setter resets an index outside 0 to the channel count back to 0. It also runs
            // UpdateUnits with no unit yet, which selects the channel's display unit.
            ConditionDevice = new ConditionDevice(model, serial);
            // An engineering or derived unit was saved whole and is matched against the channel's
            // conversions; otherwise a saved base is turned back into a unit. A base equal to the
            // enum default counts as absent. If neither was saved, or no match is found, the
            // channel's display unit applies.
            if (tempUnit != null && engineeringUnit)
            {
                UpdateUnits(tempUnit);
            }
            else if (unitBase != default(UnitBase))
            {
                UpdateUnits(Unit.GetUnitFromBase(unitBase));
            }
        }

        #endregion //Constructor

        #region Properties

        /// <summary>
        /// Checks to see if Alarm Condition was an interval alarm condition
        /// </summary>
        public bool IsNoReadingsCheck => ConditionDevice != null && _conditionIndex == ConditionDevice.Device.Channels.Count;

        /// <summary>
        /// Gets or sets the conditional device
        /// </summary>
        public ConditionDevice ConditionDevice
        {
            get { return _conditionDevice; }
            set
            {
                // A null device is ignored, and the previous device and its units stay in place.
                if (value == null)
                    return;

                _conditionDevice = value;
#pragma warning disable WPF0041 // Set mutable dependency properties using SetCurrentValue.
                OnPropertyChanged(propertyName: nameof(ConditionDevice));
#pragma warning restore WPF0041 // Set mutable dependency properties using SetCurrentValue.

                // Refreshes ChannelUnits for the new device and keeps the current Unit if the
                // channel offers an equal one. When the index is out of range this does nothing,
                // and the reset of ConditionIndex below runs UpdateUnits again.
                UpdateUnits(_unit);

                // An index equal to the channel count is kept because it is the no-readings check.
                // For example, on a two-channel device indexes 0, 1 and 2 stay, while -1 or 3
                // become 0. A kept index is unchanged, so only a change notice is raised for it.
                if (ConditionIndex < 0 || ConditionIndex > _conditionDevice.Device.Channels.Count)
                    ConditionIndex = 0;
                else
#pragma warning disable WPF0041 // Set mutable dependency properties using SetCurrentValue.
                    OnPropertyChanged(propertyName: nameof(ConditionIndex));                
#pragma warning restore WPF0041 // Set mutable dependency properties using SetCurrentValue.
            }
        }
        private ConditionDevice _conditionDevice = null;

        /// <summary>
        /// Gets or sets the conditional chanel
        /// </summary>
        public int ConditionIndex
        {
            get { return _conditionIndex; }
            set
            {
                // There is no range check here. With an out-of-range index UpdateUnits does
                // nothing, so ChannelUnits and Unit keep their earlier values. IsNoReadingsCheck
                // is also notified because it depends on this index.
                _conditionIndex = value;
#pragma warning disable WPF0041 // Set mutable dependency properties using SetCurrentValue.
                OnPropertyChanged(propertyName: nameof(ConditionIndex));
                OnPropertyChanged(propertyName: nameof(IsNoReadingsCheck));
#pragma warning restore WPF0041 // Set mutable dependency properties using SetCurrentValue.
                UpdateUnits(_unit);
            }
        }
        private int _conditionIndex;

        /// <summary>
        /// Gets or sets the threshold
        /// </summary>
        public AlarmRuleThreshold Threshold
        {
            get { return _threshold; }
            set
            {
                _threshold = value;
#pragma warning disable WPF0041 // Set mutable dependency properties using SetCurrentValue.
                OnPropertyChanged(propertyName: nameof(Threshold));
#pragma warning restore WPF0041 // Set mutable dependency properties using SetCurrentValue.
            }
        }
        private AlarmRuleThreshold _threshold;

        /// <summary>
        /// Gets or sets the reading
        /// </summary>
        public double Reading
        {
            get { return _reading; }
            set
            {
                _reading = value;
#pragma warning disable WPF0041 // Set mutable dependency properties using SetCurrentValue.
                OnPropertyChanged(propertyName: nameof(Reading));
#pragma warning restore WPF0041 // Set mutable dependency properties using SetCurrentValue.
            }
        }
        private double _reading;

        /// <summary>
        /// Gets or sets the amount (for interval or changes by)
        /// </summary>
        public int Amount
        {
            get { return _amount; }
            set
            {
                _amount = value;
#pragma warning disable WPF0041 // Set mutable dependency properties using SetCurrentValue.
                OnPropertyChanged(propertyName: nameof(Amount));
#pragma warning restore WPF0041 // Set mutable dependency properties using SetCurrentValue.
            }
        }
        /// <summary>
        /// Starts at 1, so a new condition, or a loaded one with no Amount entry, measures one
        /// interval.
        /// </summary>
        private int _amount = 1;

        /// <summary>
        /// Gets the list of units available for the selected sensor
        /// </summary>
        public ObservableCollection<Unit> ChannelUnits
        {
            get { return _channelUnits; }
            set
            {
                _channelUnits = value;
#pragma warning disable WPF0041 // Set mutable dependency properties using SetCurrentValue.
                OnPropertyChanged(propertyName: nameof(ChannelUnits));
#pragma warning restore WPF0041 // Set mutable dependency properties using SetCurrentValue.
            }
        }
        /// <summary>
        /// Not serialized; UpdateUnits rebuilds it from the device channel.
        /// </summary>
        [NonSerialized]
        private ObservableCollection<Unit> _channelUnits;

        /// <summary>
        /// Gets or sets the selected unit for the alarm condition
        /// </summary>
        public Unit Unit
        {
            get { return _unit; }
            set
            {
                _unit = value;
#pragma warning disable WPF0041 // Set mutable dependency properties using SetCurrentValue.
                OnPropertyChanged(propertyName: nameof(Unit));
#pragma warning restore WPF0041 // Set mutable dependency properties using SetCurrentValue.
            }
        }
        private Unit _unit;

        /// <summary>
        /// Gets or sets information about the time threshold for this condition.
        /// </summary>
        public AlarmRuleThresholdInterval Interval
        {
            get { return _interval; }
            set
            {
                _interval = value;
#pragma warning disable WPF0041 // Set mutable dependency properties using SetCurrentValue.
                OnPropertyChanged(propertyName: nameof(Interval));
#pragma warning restore WPF0041 // Set mutable dependency properties using SetCurrentValue.
            }
        }
        private AlarmRuleThresholdInterval _interval;

        #endregion //Properties

        #region Methods
        /// <summary>
        /// Describes the alarm condition
        /// </summary>
        /// <returns>The condition as a string</returns>
        public override string ToString()
        {
            // The no-readings form shows only the amount and interval. Every other condition shows
            // the serial (or an unknown placeholder when no device is set), the threshold
            // description, the reading and the unit, separated by spaces.
            if (IsNoReadingsCheck)
                return string.Format(LORRIRIA.Properties.Resources.NoReadingsReceivedFormat, _amount, _interval);

            return string.Format("{0} {1} {2} {3}",
                _conditionDevice != null ? _conditionDevice.Serial : LORRIRIA.Properties.Resources.Unknown,
                _threshold.GetDescription(),
                _reading,
                _unit);
        }

        /// <summary>
        /// Updates the units for the selected conditional device channel.
        /// </summary>
        /// <param name="unit">The unit to be changed to</param>
        private void UpdateUnits(Unit unit)
        {
            // Acts only when a device with a Device object is set and the index names an actual
            // channel. The no-readings index equals the channel count, so it leaves the units
            // untouched.
            if (ConditionDevice != null && ConditionDevice.Device != null && ConditionIndex > -1 && ConditionIndex < ConditionDevice.Device.Channels.Count)
            {
                Channel channel = ConditionDevice.Device.Channels[_conditionIndex];

                // A new collection is assigned instead of refilling the old one, so the
                // ChannelUnits property itself raises a change.
                ChannelUnits = new ObservableCollection<Unit>(channel.SensorUnit.AllConversionsEU());

                //Compare engineering units
                Unit tmp = ChannelUnits.FirstOrDefault(a => a.Equals(unit));

                // The matching instance taken from ChannelUnits is stored, not the argument, so
                // Unit is always an item of that list. With no unit, or no match, the channel's
                // display unit is chosen.
                if (unit != null && tmp != null)
                    Unit = tmp;
                else
                    Unit = channel.DisplayUnit;
            }
        }

        /// <summary>
        /// Gets the time threshold in seconds.
        /// </summary>
        /// <returns></returns>
        public double GetTimeThresholdInSeconds()
        {
            // For example, Amount 5 gives 5 with Seconds, 300 with Minutes and 18000 with Hours.
            // Any other interval returns Amount unchanged.
            switch (_interval)
            {
                case AlarmRuleThresholdInterval.Seconds:
                    return _amount;
                case AlarmRuleThresholdInterval.Minutes:
                    return _amount * 60;
                case AlarmRuleThresholdInterval.Hours:
                    return _amount * 3600;
            }
            return _amount;
        }

        /// <summary>
        /// Compares two AlarmConditions
        /// Only compares Config Data
        /// </summary>
        /// <param name="obj">Other AlarmCondition</param>
        /// <returns>True if Configurations are the same, False if not</returns>
        public override bool Equals(object obj)
        {
            AlarmCondition compare = obj as AlarmCondition;
            if (compare == null)
                return false;

            // Both sides must agree on whether a ConditionDevice exists and, if so, whether it
            // holds a Device object.
            if ((ConditionDevice == null) != (compare.ConditionDevice == null) || ((ConditionDevice != null) && ConditionDevice.Device == null) != ((compare.ConditionDevice != null) && compare.ConditionDevice.Device == null))
                return false;

            // ConditionDevice.Equals compares model and serial but not the ID.
            if (ConditionDevice != null && compare.ConditionDevice != null && !ConditionDevice.Equals(compare.ConditionDevice))
                return false;

            if (compare.ConditionIndex != ConditionIndex)
                return false;

            // With no device or Device object, or at the no-readings index, only Amount and
            // Interval matter.
            if (ConditionDevice?.Device == null || ConditionIndex == this.ConditionDevice.Device.Channels.Count)
            {
                return Amount == compare.Amount && Interval == compare.Interval;
            }
            // For reading checks, Amount and Interval count only when the threshold is not
            // ChangesBy. Threshold has already been found equal, so testing compare's threshold
            // decides this for both sides.
            return Threshold == compare.Threshold
                && Reading == compare.Reading
                && Unit == compare.Unit
                && (compare.Threshold == AlarmRuleThreshold.ChangesBy || (Amount == compare.Amount && Interval == compare.Interval));
        }

        /// <summary>
        /// Override hash code
        /// </summary>
        /// <returns>Hash code of the object</returns>
        public override int GetHashCode()
        {
            // Only from what Equals always compares, so equal conditions hash alike.
            return (ConditionDevice?.GetHashCode() ?? 0) ^ ConditionIndex;
        }

        /// <summary>
        /// This function creates a basic clone without loggable devices
        /// </summary>
        /// <returns></returns>
        public IAlarmPart GetBasicClone()
        {
            // A device with an ID is rewrapped around the same Device object. One without an ID is
            // rebuilt as a new virtual device from model and serial.
            ConditionDevice tempCondDevice = null;
            if (ConditionDevice != null)
            {
                if (!string.IsNullOrWhiteSpace(ConditionDevice.ID))
                    tempCondDevice = new ConditionDevice(ConditionDevice.Device);
                else
                    tempCondDevice = new ConditionDevice(ConditionDevice.Device.ModelInformation.Model, ConditionDevice.Serial);
            }
            // Reading and Amount are not copied and keep their defaults of 0 and 1. Initializer
            // order matters: the ConditionDevice and ConditionIndex setters rerun UpdateUnits,
            // which can replace ChannelUnits and Unit. Unit is therefore assigned after them so
            // the original selection is kept. A null tempCondDevice is ignored by the setter.
            return new AlarmCondition()
            {
                ConditionDevice = tempCondDevice,
                ChannelUnits = new ObservableCollection<Unit>(ChannelUnits),
                ConditionIndex = ConditionIndex,
                Unit = Unit,
                Threshold = Threshold,
                Interval = Interval
            };
        }
        #endregion //Methods

        #region ISerializable
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            // Expects ConditionDevice and its Device to be set, because the model is read from the
            // Device. The ID is not written, so loading restores a virtual device from model and
            // serial.
            info.AddValue("Model", ConditionDevice.Device.ModelInformation.Model);
            info.AddValue("Serial", ConditionDevice.Serial);
            info.AddValue("ConditionIndex", ConditionIndex);
            info.AddValue("Threshold", Threshold);
            info.AddValue("Reading", Reading);
            info.AddValue("Amount", Amount);
            info.AddValue("Interval", Interval);
            
            // Save Unit & Base
            if (Unit != null)
            {
                // Engineering and derived units are written as objects. Any other unit is written
                // only as its base, which the deserialization constructor turns back into a unit
                // with Unit.GetUnitFromBase. With a null Unit no unit entry is written, and the
                // channel's display unit is used after loading.
                bool engUnit = (Unit is EngineeringUnit || Unit is DerivedUnit);
                info.AddValue("PreviousSensorEU", engUnit);
                if (engUnit)
                {
                    info.AddValue("Unit", Unit);
                }
                else
                {
                    info.AddValue("UnitBase", Unit.Base);
                }
            }
        }
        #endregion //ISerializable
    }
}
