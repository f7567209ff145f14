/*
 * Represents an alarm condition tied to one channel of a dataset and a unit in which that
 * channel's readings are judged, built either from a dataset, a last reading index, a channel and
 * a unit, or from serialized data. GetObjectData writes the channel index and unit after the base
 * state, under the same keys the serialization constructor reads, so the two must stay in step.
 * Subclasses call ConvertReadingToAlarmUnit to get a reading of that channel in the alarm unit,
 * and GetReadings narrows a reading to that one channel.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using VelleNix;
using static VelleNix.Device;
using VelleNix.Units;
using LORRIRIA.Reports;

namespace LORRIRIA
{
    [Serializable]
    public abstract class ReadingValueMetAlarmCondition : MetAlarmCondition, ISerializable
    {
        private const string ChannelIndexSerializationName = "ChannelIndex";
        private const string AlarmUnitSerializationName = "AlarmUnit";

        private readonly Int32 _channelIndex;
        private readonly Unit _alarmUnit;

        public ReadingValueMetAlarmCondition(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Walking the stored entries instead of asking for each key lets data lacking either
            // key still load, leaving that field at its default value.
            foreach (SerializationEntry item in info)
            {
                switch (item.Name)
                {
                    case ChannelIndexSerializationName:
                        _channelIndex = info.GetInt32(ChannelIndexSerializationName);
                        break;
                    case AlarmUnitSerializationName:
                        _alarmUnit = (Unit)info.GetValue(AlarmUnitSerializationName, typeof(Unit));
                        break;
                }
            }
        }

        public ReadingValueMetAlarmCondition(Dataset dataset, Int32 lastReadingIndex, Int32 channelIndex, Unit alarmUnit) : base(dataset, lastReadingIndex)
        {
            _channelIndex = channelIndex;
            _alarmUnit = alarmUnit;
        }

        public Int32 ChannelIndex { get { return _channelIndex; } }
        public Unit AlarmUnit { get { return _alarmUnit; } }

        protected Double ConvertReadingToAlarmUnit(Int32 readingIndex)
        {
            return DatasetConversionHelper.ConvertSingleReading(readingIndex, Dataset, ChannelIndex, AlarmUnit, 0.0);
        }

        protected override IEnumerable<ReadingData> GetReadings(ReadingValue reading)
        {
            // Yields exactly one entry, the value at this condition's channel index, and ignores
            // the reading's other channels.
            return new ReadingData[] { reading.ChannelValues[ChannelIndex] };
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue(ChannelIndexSerializationName, ChannelIndex);
            info.AddValue(AlarmUnitSerializationName, AlarmUnit);
        }
    }
}
