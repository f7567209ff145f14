/*
 * Presents one channel of a Dataset as a report series, with each reading converted into the
 * report's unit and held as a DBox. Both constructors set ViewBaseUnit from the channel, then set
 * the current unit, then call Initialize. Initialize builds the annotation dictionaries and
 * subscribes to the dataset, so readings added later are converted and appended. Changing the unit
 * rebuilds every value through PrepareValues.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using LORRIRIA.Reports.Alarms;
using VelleNix;
using VelleNix.Channels;
using VelleNix.Units;
using static VelleNix.Device;

namespace LORRIRIA.Reports.DSViewStates
{
    /// <summary>
    /// One channel of a dataset as a report series, in the unit the report shows it in.
    /// </summary>
    [Serializable]
    public class DatasetViewState : ViewStateBase
    {
        private readonly Dataset _dataset;
        private readonly int _channelIndex;

        public DatasetViewState(Dataset dataset, int channelIndex)
        {
            _dataset = dataset;
            _channelIndex = channelIndex;
            // A thermocouple channel uses its display unit as the base, and any other channel uses
            // its sensor unit. This base unit decides which units ValidateUnit accepts.
            ViewBaseUnit = Channel.HasThermocouple ? Channel.DisplayUnit : Channel.SensorUnit;
            _currentUnit = Channel.DisplayUnit;
            Title = Channel.Description;
            Initialize();
        }

        protected DatasetViewState(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            _dataset = (Dataset)info.GetValue("Dataset", typeof(Dataset));
            _channelIndex = info.GetInt32("ChannelIndex");
            // The base unit is derived from the restored channel before the saved unit is read,
            // because the two must agree.
            ViewBaseUnit = Channel.HasThermocouple ? Channel.DisplayUnit : Channel.SensorUnit;
            // The base could not check the saved unit against the channel, which it did not know yet.
            _currentUnit = (Unit)info.GetValue("Unit", typeof(Unit));
            Initialize();
            // Cleared last, so a series that has just been loaded starts unmodified, whatever the
            // steps above set.
            Modified = false;
        }

        private void Initialize()
        {
            DatasetAnnotations = new AnnotationDictionary();
            CoolingFlags = new AnnotationDictionary();
            GetAnnotations();
            // The handler ignores additions until PrepareValues has built _values.
            _dataset.DataPointsAdded += Dataset_DataPointsAdded;
        }

        public Dataset Dataset
        {
            get { return _dataset; }
        }

        public int ChannelIndex
        {
            get { return _channelIndex; }
        }

        public Channel Channel
        {
            // The channel is looked up on each access, so _channelIndex must stay a valid index
            // into the device's channel list.
            get { return _dataset.Device.Channels[_channelIndex]; }
        }

        /// <summary>
        /// The dataset's own notes on readings, such as met alarms.
        /// </summary>
        public AnnotationDictionary DatasetAnnotations { get; private set; }

        public AnnotationDictionary CoolingFlags { get; private set; }

        public override IList<DateTime> Time
        {
            get { return _dataset.Time; }
        }

        public override IList<ReadingStatus> Status
        {
            get { return new StatusIterator(_dataset, _channelIndex); }
        }

        public override IList<AlarmTypes> Alarms
        {
            get { return new AlarmTypes[0]; }
        }

        public override string ChannelHeaderText
        {
            // The heading counts channels from 1, so index 0 gives the heading for channel 1.
            get { return Channel.ToHeadingFormat(_channelIndex + 1); }
        }

        protected override void PrepareValues()
        {
            // Precision and resolution depend on the base unit, the channel, the unit shown and
            // the reading rate in seconds.
            PrecisionResolution pr = GetPrecisionResolution(ViewBaseUnit, Channel, Unit, _dataset.ReadingRate.Seconds);
            Precision = pr.Precision;
            Resolution = pr.Resolution;
            // Builds one box for each reading from 0 to Count-1, then recomputes the range over
            // all of them.
            _values = new Collection<DBox>(Enumerable.Range(0, _dataset.Readings.Count).Select(i => new DBox(ValueAt(i))).ToList());
            UpdateRange();
        }

        private double ValueAt(int index)
        {
            return DatasetConversionHelper.ConvertSingleReading(index, _dataset, _channelIndex, Unit, 0.0);
        }

        private void Dataset_DataPointsAdded(Dataset sender, DataPointsAddedEventArgs e)
        {
            // Before the first PrepareValues there is nothing to extend. The readings are picked
            // up when PrepareValues builds the full list.
            if (_values == null)
                return;
            var added = new List<DBox>();
            // For example, FirstIndex 10 and Count 3 convert readings 10, 11 and 12. Each box
            // widens the range, and listeners then receive only the new boxes.
            for (int i = e.FirstIndex; i < e.FirstIndex + e.Count; i++)
            {
                var box = new DBox(ValueAt(i));
                _values.Add(box);
                UpdateRange(box);
                added.Add(box);
            }
            OnViewPointsChanged(added);
        }

        /// <summary>
        /// A unit the channel's readings convert to.
        /// </summary>
        protected override bool ValidateUnit(Unit newUnit)
        {
            // Accepts any unit whose type is among the base unit's conversion types.
            return ViewBaseUnit.ConversionTypes.Contains(newUnit.Type);
        }

        protected override void OnUnitChanged()
        {
            // Values are rebuilt in the new unit before _roValues is dropped and listeners are
            // told, so listeners read converted values.
            PrepareValues();
            _roValues = null;
            OnViewPointsChanged();
        }

        protected override void GetAnnotations()
        {
            // Copies each dataset note under its own key into the dictionary that Initialize has
            // just created.
            foreach (var note in _dataset.Annotations)
                DatasetAnnotations.Add(note.Key, new VSAnnotation(note.Key, note.Value));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // "Dataset" and "ChannelIndex" are the keys the deserialization constructor reads
            // back.
            info.AddValue("Dataset", _dataset);
            info.AddValue("ChannelIndex", _channelIndex);
        }
    }
}
