using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using VelleNix;
using static VelleNix.Device;

namespace LORRIRIA
{
    /// <summary>
    /// What met an alarm condition: the dataset and the index of the reading that met it.
    /// </summary>
    [Serializable]
    public abstract class MetAlarmCondition : ISerializable
    {
        private const string DatasetSerializationName = "Dataset";
        private const string LastReadingIndexSerializationName = "LastReadingIndex";

        private readonly Dataset _dataset;
        private readonly int _lastReadingIndex;

        protected MetAlarmCondition(SerializationInfo info, StreamingContext context)
        {
            _dataset = (Dataset)info.GetValue(DatasetSerializationName, typeof(Dataset));
            _lastReadingIndex = info.GetInt32(LastReadingIndexSerializationName);
        }

        protected MetAlarmCondition(Dataset dataset, int lastReadingIndex)
        {
            _dataset = dataset;
            _lastReadingIndex = lastReadingIndex;
        }

        public Dataset Dataset { get { return _dataset; } }

        public int LastReadingIndex { get { return _lastReadingIndex; } }

        /// <summary>
        /// The device, the time of the reading and the values that met the condition.
        /// </summary>
        protected virtual string GetDescription()
        {
            ReadingValue reading = Dataset.Readings[LastReadingIndex];
            return string.Format("{0} {1}: {2}", Dataset.Device.ToDisplayString(), reading.TimeStamp,
                string.Join(", ", GetReadings(reading).Select(r => r.Value)));
        }

        /// <summary>
        /// The channel values of a reading that the condition looks at.
        /// </summary>
        protected abstract IEnumerable<ReadingData> GetReadings(ReadingValue reading);

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(DatasetSerializationName, Dataset);
            info.AddValue(LastReadingIndexSerializationName, LastReadingIndex);
        }

        /// <summary>
        /// Marks the reading that met the condition in the dataset's annotations.
        /// </summary>
        public void Annotate(string annotation)
        {
            Dataset.Annotations[LastReadingIndex] = annotation;
        }

        public override string ToString()
        {
            return GetDescription();
        }
    }

    /// <summary>
    /// A reading above or below the condition's value.
    /// </summary>
    [Serializable]
    public class ThresholdMetAlarmCondition : ReadingValueMetAlarmCondition
    {
        public ThresholdMetAlarmCondition(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public ThresholdMetAlarmCondition(Dataset dataset, int lastReadingIndex, int channelIndex, VelleNix.Units.Unit alarmUnit)
            : base(dataset, lastReadingIndex, channelIndex, alarmUnit)
        {
        }

        protected override string GetDescription()
        {
            return string.Format("{0} {1}: {2} {3}", Dataset.Device.ToDisplayString(), Dataset.Readings[LastReadingIndex].TimeStamp,
                ConvertReadingToAlarmUnit(LastReadingIndex), AlarmUnit.Label);
        }
    }

    /// <summary>
    /// No reading received for the condition's time; the index is that of the last reading, or -1.
    /// </summary>
    [Serializable]
    public class NoReadingsMetAlarmCondition : MetAlarmCondition
    {
        public NoReadingsMetAlarmCondition(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public NoReadingsMetAlarmCondition(Dataset dataset, int lastReadingIndex) : base(dataset, lastReadingIndex)
        {
        }

        protected override string GetDescription()
        {
            return Dataset.Device.ToDisplayString();
        }

        protected override IEnumerable<ReadingData> GetReadings(ReadingValue reading)
        {
            return reading.ChannelValues;
        }
    }
}
