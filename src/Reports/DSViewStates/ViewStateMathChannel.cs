/*
 * Base for series computed from one or more dataset channels. Sources are held in the parallel
 * lists _Datasets and channelIndices, and computed points in _values, times and status, which are
 * appended and cleared together. Recalculate clears the points and calls Calculate from index 0. A
 * source raising DataPointsAdded runs Calculate from the current point count and passes only the
 * new boxes on. The first source added sets the unit, and later sources must convert to it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using LORRIRIA.Reports.Alarms;
using VelleNix;
using VelleNix.Units;
using static VelleNix.Device;

namespace LORRIRIA.Reports.DSViewStates
{
    /// <summary>
    /// A series computed point by point from channels of datasets.
    /// </summary>
    [Serializable]
    public abstract class ViewStateMathChannel : ViewStateBase
    {
        /// <summary>
        /// Entry i of _Datasets and entry i of channelIndices together name one source. A null
        /// dataset is allowed, and Attach does not subscribe to it.
        /// </summary>
        protected List<Dataset> _Datasets = new List<Dataset>();
        protected List<int> channelIndices = new List<int>();
        /// <summary>
        /// times and status run parallel to _values, because AddPoint appends one entry to each of
        /// the three.
        /// </summary>
        protected List<DateTime> times = new List<DateTime>();
        protected List<ReadingStatus> status = new List<ReadingStatus>();

        protected ViewStateMathChannel()
        {
            // Starts empty so that Calculate can append to it.
            _values = new Collection<DBox>();
        }

        protected ViewStateMathChannel(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            _values = new Collection<DBox>();
            // The saved arrays are parallel. Each restored source is re-subscribed through Attach.
            var datasets = (Dataset[])info.GetValue("Datasets", typeof(Dataset[]));
            var indices = (int[])info.GetValue("ChannelIndices", typeof(int[]));
            for (int i = 0; i < datasets.Length; i++)
                Attach(datasets[i], indices[i]);
            // The base could not check the saved unit against the sources, which it did not know yet.
            Dataset first = _Datasets.FirstOrDefault();
            // The first entry, even if null, decides the units. With no first dataset the current
            // base unit is kept. Otherwise the first channel's display unit becomes the base, and
            // the saved unit becomes the unit shown.
            UpdateUnit(first == null ? ViewBaseUnit : first.Device.Channels[channelIndices[0]].DisplayUnit, (Unit)info.GetValue("Unit", typeof(Unit)));
            UpdatePrecisionResolution();
            Recalculate();
            Modified = false;
        }

        public abstract string Description { get; }

        public virtual int MaxAllowedChannels
        {
            get { return int.MaxValue; }
        }

        public IList<Dataset> Datasets
        {
            // These are read-only wrappers, so changes go through AddDataset and RemoveDataset.
            get { return _Datasets.AsReadOnly(); }
        }

        public IList<int> ChannelIndices
        {
            get { return channelIndices.AsReadOnly(); }
        }

        public override IList<DateTime> Time
        {
            get { return times; }
        }

        public override IList<ReadingStatus> Status
        {
            get { return status; }
        }

        public override IList<AlarmTypes> Alarms
        {
            get { return new AlarmTypes[0]; }
        }

        public override string ChannelHeaderText
        {
            get { return Title; }
        }

        public bool HasDataset(Dataset dataset, int channelIndex)
        {
            // Datasets are compared by reference, and the channel must match too.
            return Enumerable.Range(0, _Datasets.Count).Any(i => _Datasets[i] == dataset && channelIndices[i] == channelIndex);
        }

        /// <summary>
        /// Adds a source channel; refused past the channel limit or when its unit cannot be
        /// combined with the channels already added.
        /// </summary>
        public void AddDataset(Dataset dataset, int channelIndex)
        {
            // With MaxAllowedChannels 3 and three sources already present, the message reads "4 >
            // 3".
            if (_Datasets.Count >= MaxAllowedChannels)
                throw new MathChannelException(string.Format("{0} > {1}", _Datasets.Count + 1, MaxAllowedChannels));
            Unit sourceUnit = dataset.Device.Channels[channelIndex].DisplayUnit;
            // The first source is accepted whatever its unit. Every later source needs a unit type
            // among the base unit's conversion types.
            if (_Datasets.Count > 0 && !ViewBaseUnit.ConversionTypes.Contains(sourceUnit.Type))
                throw new MathChannelException(sourceUnit.Label);
            Attach(dataset, channelIndex);
            // Only the first source sets the units, making both the base unit and the unit shown
            // its display unit.
            if (_Datasets.Count == 1)
                UpdateUnit(sourceUnit, sourceUnit);
            UpdatePrecisionResolution();
            Recalculate();
            Modified = true;
        }

        public void RemoveDataset(Dataset dataset, int channelIndex)
        {
            // Walks backwards so RemoveAt does not shift entries still to be checked. Every
            // matching pair is removed and unsubscribed, and the channel recalculates even when
            // nothing matched.
            for (int i = _Datasets.Count - 1; i >= 0; i--)
            {
                if (_Datasets[i] != dataset || channelIndices[i] != channelIndex)
                    continue;
                dataset.DataPointsAdded -= OnDataPointAdded;
                _Datasets.RemoveAt(i);
                channelIndices.RemoveAt(i);
            }
            Recalculate();
            Modified = true;
        }

        private void Attach(Dataset dataset, int channelIndex)
        {
            _Datasets.Add(dataset);
            channelIndices.Add(channelIndex);
            if (dataset != null)
                dataset.DataPointsAdded += OnDataPointAdded;
        }

        /// <summary>
        /// Keeps the three point lists the same length and widens the range by this box alone.
        /// </summary>
        protected void AddPoint(double value, ReadingStatus readingStatus, DateTime time, int index)
        {
            var box = new DBox(value);
            _values.Add(box);
            times.Add(time);
            status.Add(readingStatus);
            UpdateRange(box);
        }

        /// <summary>
        /// A full rebuild: it clears the points, computes them again, recomputes the range over all
        /// points and notifies all listeners.
        /// </summary>
        public void Recalculate()
        {
            ClearAndRecalculate();
            UpdateRange();
            OnViewPointsChanged();
        }

        /// <summary>
        /// A new channel of the same kind with the same sources.
        /// </summary>
        public virtual ViewStateMathChannel Clone()
        {
            // The clone gets its units from its first source through AddDataset, not from this
            // channel's current unit.
            var clone = (ViewStateMathChannel)Activator.CreateInstance(GetType());
            for (int i = 0; i < _Datasets.Count; i++)
                clone.AddDataset(_Datasets[i], channelIndices[i]);
            return clone;
        }

        /// <summary>
        /// The number of points the sources give.
        /// </summary>
        protected abstract int GetSetLength();

        /// <summary>
        /// Computes the points from the reading at startIndex on.
        /// </summary>
        protected virtual void Calculate(int startIndex)
        {
        }

        protected virtual void OnDataPointAdded(Dataset sender, DataPointsAddedEventArgs e)
        {
            // Computation resumes after the existing points. For example, with 50 values it
            // computes from reading 50 up to GetSetLength and sends only those boxes.
            int start = _values.Count;
            Calculate(start);
            OnViewPointsChanged(_values.Skip(start).ToArray());
        }

        protected virtual void ClearAndRecalculate()
        {
            _values.Clear();
            times.Clear();
            status.Clear();
            Calculate(0);
        }

        /// <summary>
        /// Takes the sources' unit as the channel's; true when either unit changed.
        /// </summary>
        protected virtual bool UpdateUnit(Unit baseUnit, Unit viewUnit)
        {
            // Units are compared by reference.
            bool changed = ViewBaseUnit != baseUnit || Unit != viewUnit;
            ViewBaseUnit = baseUnit;
            _currentUnit = viewUnit;
            return changed;
        }

        protected virtual void UpdatePrecisionResolution()
        {
            // With no source, precision and resolution keep their current values.
            if (_Datasets.Count == 0)
                return;
            PrecisionResolution pr = GetPrecisionResolution(ViewBaseUnit, _Datasets[0].Device.Channels[channelIndices[0]], Unit, _Datasets[0].ReadingRate.Seconds);
            Precision = pr.Precision;
            Resolution = pr.Resolution;
        }

        protected override void PrepareValues()
        {
            // Values come from the sources, so preparing them is a full recalculation.
            Recalculate();
        }

        protected override bool ValidateUnit(Unit newUnit)
        {
            // This is the same rule AddDataset applies to later sources.
            return ViewBaseUnit.ConversionTypes.Contains(newUnit.Type);
        }

        protected override void OnUnitChanged()
        {
            // Precision is updated for the new unit before the values are recomputed in it.
            UpdatePrecisionResolution();
            Recalculate();
        }

        protected override void GetAnnotations()
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // Written as arrays, which the deserialization constructor reads back in the same
            // order.
            info.AddValue("Datasets", _Datasets.ToArray());
            info.AddValue("ChannelIndices", channelIndices.ToArray());
        }
    }

    /// <summary>
    /// A series with one value per reading time, computed from the values of all its sources at
    /// that reading, in the channel's unit.
    /// </summary>
    [Serializable]
    public abstract class DSViewStateMultiMathChannel : ViewStateMathChannel
    {
        protected DSViewStateMultiMathChannel()
        {
        }

        protected DSViewStateMultiMathChannel(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected abstract double DoCalculation(IList<double> values);

        protected override int GetSetLength()
        {
            // The length is that of the shortest source, so a point exists only where every source
            // has a reading.
            return _Datasets.Count == 0 ? 0 : _Datasets.Min(d => d.Readings.Count);
        }

        protected override void Calculate(int startIndex)
        {
            for (int i = startIndex; i < GetSetLength(); i++)
            {
                // Each source is converted into the channel's Unit, in source order. For example,
                // sources reading 20.0 and 22.0 °C give the list [20.0, 22.0].
                var values = Enumerable.Range(0, _Datasets.Count)
                    .Select(s => DatasetConversionHelper.ConvertSingleReading(i, _Datasets[s], channelIndices[s], Unit, 0.0)).ToList();
                // Each point's status and time come from the first source.
                AddPoint(DoCalculation(values), _Datasets[0].Readings[i].ChannelValues[channelIndices[0]].Status, _Datasets[0].Time[i], i);
            }
        }
    }
}
