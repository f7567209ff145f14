using VelleNix;
using VelleNix.Configuration;
using VelleNix.Units;
using LORRIRIA.Properties;
using System;
using System.Runtime.Serialization;

namespace LORRIRIA
{
    /// <summary>
    /// Provides information about an alarm that occurred when a channel
    /// had a met temperature
    /// </summary>
    [Serializable]
    public class ChangesByMetAlarmCondition : ReadingValueMetAlarmCondition
    {
        #region Constructors

        /// <summary>
        /// Constructor to be called when deserializing an object
        /// </summary>
        public ChangesByMetAlarmCondition(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Every entry is scanned instead of reading each name directly, so a stream missing
            // any of these names leaves that field at its default rather than throwing.
            foreach (var item in info)
            {
                switch (item.Name)
                {
                    case ReadingBeforeSerializationName:
                        this._readingBefore = info.GetDouble(item.Name);
                        break;
                    case TimeBeforeSerializationName:
                        this._timeBefore = info.GetDateTime(item.Name);
                        break;
                    case ReadingAfterSerializationName:
                        this._readingAfter = info.GetDouble(item.Name);
                        break;
                    case TimeAfterSerializationName:
                        this._timeAfter = info.GetDateTime(item.Name);
                        break;
                }
            }
        }

        /// <summary>
        /// Constructor to match superclass constructor
        /// </summary>
        public ChangesByMetAlarmCondition(Dataset dataset, int lastReadingIndex, int channelIndex, Unit alarmUnit)
            : base(dataset, lastReadingIndex, channelIndex, alarmUnit)
        {
            // LastReadingIndex must be at least 1: the reading before the threshold is the one
            // just before it, so an index of 0 would be out of range.
            _timeBefore = Dataset.Readings[LastReadingIndex - 1].TimeStamp;
            // Both readings are converted to the alarm unit so that the description can show them
            // with AlarmUnit.Label.
            _readingBefore = ConvertReadingToAlarmUnit(LastReadingIndex - 1);

            _timeAfter = Dataset.Readings[LastReadingIndex].TimeStamp;
            _readingAfter = ConvertReadingToAlarmUnit(LastReadingIndex);
        }

        #endregion //Constructors
        #region Fields

        /// <summary>
        /// These strings are the keys written to and read from serialized data. Changing one means
        /// previously saved alarms no longer restore that field.
        /// </summary>
        private const string ReadingBeforeSerializationName = "ReadingBefore";
        private const string TimeBeforeSerializationName = "TimeBefore";

        /// 
        /// Value of reading {before} met threshold (Required)
        /// 
        private readonly double _readingBefore;
        /// 
        /// Timestamp of reading {before} met threshold (Required)
        /// 
        private readonly DateTime _timeBefore;

        private const string ReadingAfterSerializationName = "ReadingAfter";
        /// <summary>
        /// The stored key text is "TimerAfter", not the property name. It must stay identical in
        /// both the constructor and GetObjectData.
        /// </summary>
        private const string TimeAfterSerializationName = "TimerAfter";

        /// 
        /// Value of reading {after} met threshold (Required)
        /// 
        private readonly double _readingAfter;
        /// 
        /// Timestamp of reading {after} met threshold (Required)
        /// 
        private readonly DateTime _timeAfter;

        #endregion //Fields

        #region Properties

        /// <summary>
        /// Gets reading before the met threshold
        /// </summary>
        public double ReadingBefore
        {
            get { return _readingBefore; }
        }

        /// <summary>
        /// Gets time before the met threshold
        /// </summary>
        public DateTime TimeBefore
        {
            get { return _timeBefore; }
        }

        /// <summary>
        /// Gets reading after the met threshold
        /// </summary>
        public double ReadingAfter
        {
            get { return _readingAfter; }
        }

        /// <summary>
        /// Gets time after the met threshold
        /// </summary>
        public DateTime TimeAfter
        {
            get { return _timeAfter; }
        }

        #endregion //Properties

        #region Methods

        /// <summary>
        /// Gets a description of the alarm
        /// </summary>
        /// <returns>string contains description</returns>
        protected override string GetDescription()
        {
            // The argument order must match the placeholders in ChangesByTriggerDescFormat:
            // channel description, device, reading before, unit label, time before, reading after,
            // time after.
            return String.Format(AlarmRuleRes.ChangesByTriggerDescFormat, Dataset.Device.Channels[ChannelIndex].Description,
                Dataset.Device.ToDisplayString(), ReadingBefore, AlarmUnit.Label, TimeBefore, ReadingAfter, TimeAfter);
        }

        /// <summary>
        /// Implements ISerializable method. Serializes Change Alarm info
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data is written first, matching the deserializing constructor, which passes the
            // same info to the base before reading its own names.
            base.GetObjectData(info, context);

            info.AddValue(ReadingBeforeSerializationName, this.ReadingBefore);
            info.AddValue(TimeBeforeSerializationName, this.TimeBefore);
            info.AddValue(ReadingAfterSerializationName, this.ReadingAfter);
            info.AddValue(TimeAfterSerializationName, this.TimeAfter);
        }

        #endregion //Methods
    }
}
