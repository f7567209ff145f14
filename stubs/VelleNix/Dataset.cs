// Stand-in for the device library: the readings of a device, each with a time stamp and a value
// and status per channel. Readings added later raise DataPointsAdded.
using System;
using System.Collections.Generic;
using System.Linq;
using static VelleNix.Device;

namespace VelleNix
{
    public delegate void DataPointsAddedEventHandler(Dataset sender, DataPointsAddedEventArgs e);

    public class DataPointsAddedEventArgs : EventArgs
    {
        public DataPointsAddedEventArgs(int firstIndex, int count)
        {
            FirstIndex = firstIndex;
            Count = count;
        }

        public int FirstIndex { get; }

        public int Count { get; }
    }

    [Serializable]
    public class Dataset : IHaveDatabaseKey
    {
        private readonly List<ReadingValue> _readings;
        private readonly List<DateTime> _time;

        public Dataset(Device device, ReadingRateInfo readingRate, List<ReadingValue> readings, bool isRealtime)
        {
            Device = device;
            ReadingRate = readingRate;
            IsRealtime = isRealtime;
            _readings = new List<ReadingValue>(readings);
            _time = _readings.Select(r => r.TimeStamp).ToList();
            StartTime = _readings.Count > 0 ? _readings[0].TimeStamp : device?.StartDate ?? Extensions.MTEPOCH;
        }

        [field: NonSerialized]
        public event DataPointsAddedEventHandler DataPointsAdded;

        public Device Device { get; }

        public ReadingRateInfo ReadingRate { get; }

        public bool IsRealtime { get; }

        public DateTime StartTime { get; }

        public long DatabaseKey { get; set; }

        /// <summary>Notes on readings, by reading index.</summary>
        public IDictionary<int, string> Annotations { get; } = new Dictionary<int, string>();

        public IList<ReadingValue> Readings
        {
            get { return _readings.AsReadOnly(); }
        }

        /// <summary>The time stamp of each reading, in reading order.</summary>
        public IList<DateTime> Time
        {
            get { return _time.AsReadOnly(); }
        }

        public void AddReadings(IEnumerable<ReadingValue> readings)
        {
            int first = _readings.Count;
            foreach (ReadingValue reading in readings)
            {
                _readings.Add(reading);
                _time.Add(reading.TimeStamp);
            }
            if (_readings.Count > first)
                DataPointsAdded?.Invoke(this, new DataPointsAddedEventArgs(first, _readings.Count - first));
        }
    }
}
