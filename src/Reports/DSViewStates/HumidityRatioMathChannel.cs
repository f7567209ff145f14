/*
 * Computes a series from the humidity ratio of dry-bulb and wet-bulb temperature readings at a
 * pressure, using PsychroLib in SI units. Sources occupy three fixed slots set through
 * AssignDataset. The pressure comes either from the channel in slot 2 or from a fixed value in a
 * chosen unit. AssignDataset and the pressure setters call Recalculate, which reaches Calculate
 * here one reading at a time. A subclass can override ConvertFromHumidityRatio to turn the ratio
 * into another quantity.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using VelleNix;
using VelleNix.Units;

namespace LORRIRIA.Reports.DSViewStates
{
    public enum TemperatureSource
    {
        Channels,
        LCS
    }

    /// <summary>
    /// Channel reads the pressure from slot 2. Value uses PressureValue expressed in PressureUnit.
    /// </summary>
    public enum PressureSource
    {
        Channel,
        Value
    }

    /// <summary>
    /// A series worked from the humidity ratio of dry-bulb and wet-bulb readings at a pressure.
    /// Its three source slots are fixed: 0 dry bulb, 1 wet bulb, 2 pressure (used only while the
    /// pressure comes from a channel); an empty slot holds a null dataset and channel -1.
    /// </summary>
    [Serializable]
    public abstract class HumidityRatioMathChannel : ViewStateMathChannel
    {
        /// <summary>
        /// In SI mode PsychroLib takes temperatures in degrees Celsius and pressure in pascals, and
        /// it returns kilograms of water per kilogram of dry air.
        /// </summary>
        protected readonly PsychroLib.Psychrometrics _calc = new PsychroLib.Psychrometrics(PsychroLib.UnitSystem.SI);
        private TemperatureSource _temperatureSource;
        private PressureSource _pressureSource = PressureSource.Value;
        /// <summary>
        /// The default is one standard atmosphere, 101.325 kPa absolute.
        /// </summary>
        private double _pressureValue = 101.325;
        private Unit _pressureUnit = KilopascalsA.Instance;

        protected HumidityRatioMathChannel()
        {
            // Fills three empty placeholders so that AssignDataset can replace slots 0 to 2 by
            // index.
            for (int slot = 0; slot < 3; slot++)
            {
                _Datasets.Add(null);
                channelIndices.Add(-1);
            }
        }

        protected HumidityRatioMathChannel(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            _temperatureSource = (TemperatureSource)info.GetValue("TemperatureSource", typeof(TemperatureSource));
            _pressureSource = (PressureSource)info.GetValue("PressureSource", typeof(PressureSource));
            _pressureValue = info.GetDouble("PressureValue");
            _pressureUnit = (Unit)info.GetValue("PressureUnit", typeof(Unit));
            // The base constructor already calculated once with the default pressure settings,
            // before these fields were read. This call redoes the calculation with the saved
            // settings.
            Recalculate();
            Modified = false;
        }

        /// <summary>
        /// The constructor already fills all three slots, so the base AddDataset rejects every call
        /// here. Sources are set only through AssignDataset.
        /// </summary>
        public override int MaxAllowedChannels
        {
            get { return 3; }
        }

        public TemperatureSource TemperatureSource
        {
            get { return _temperatureSource; }
            set
            {
                // The temperature source changes no computed value here, so this setter does not
                // recalculate.
                if (_temperatureSource == value) return;
                _temperatureSource = value;
                OnPropertyChanged(nameof(TemperatureSource));
                Modified = true;
            }
        }

        public PressureSource PressureSource
        {
            get { return _pressureSource; }
            set
            {
                if (_pressureSource == value) return;
                _pressureSource = value;
                OnPropertyChanged(nameof(PressureSource));
                Recalculate();
                Modified = true;
            }
        }

        /// <summary>
        /// The pressure used while PressureSource is Value, in PressureUnit.
        /// </summary>
        public double PressureValue
        {
            get { return _pressureValue; }
            set
            {
                if (_pressureValue == value) return;
                _pressureValue = value;
                OnPropertyChanged(nameof(PressureValue));
                Recalculate();
                Modified = true;
            }
        }

        public Unit PressureUnit
        {
            get { return _pressureUnit; }
            set
            {
                // A null unit is ignored and the current unit is kept.
                if (value == null || _pressureUnit == value) return;
                _pressureUnit = value;
                OnPropertyChanged(nameof(PressureUnit));
                Recalculate();
                Modified = true;
            }
        }

        /// <summary>
        /// Puts a source into a slot, replacing the one there; a null dataset empties the slot.
        /// </summary>
        public void AssignDataset(Dataset dataset, int channelIndex, int slot)
        {
            // The old source is unsubscribed first, so its new readings no longer trigger
            // calculation for this slot.
            if (_Datasets[slot] != null)
                _Datasets[slot].DataPointsAdded -= OnDataPointAdded;
            _Datasets[slot] = dataset;
            // Channel -1 marks an empty slot, as the constructor sets it.
            channelIndices[slot] = dataset == null ? -1 : channelIndex;
            if (dataset != null)
                dataset.DataPointsAdded += OnDataPointAdded;
            Recalculate();
            Modified = true;
        }

        public void ClearDataset(int slot)
        {
            AssignDataset(null, -1, slot);
        }

        public override ViewStateMathChannel Clone()
        {
            // CreateInstance needs a public parameterless constructor on the concrete type. Each
            // property set on the clone below runs that property's own recalculation, and the
            // slots are copied last.
            var clone = (HumidityRatioMathChannel)Activator.CreateInstance(GetType());
            clone.TemperatureSource = TemperatureSource;
            clone.PressureSource = PressureSource;
            clone.PressureValue = PressureValue;
            clone.PressureUnit = PressureUnit;
            for (int slot = 0; slot < 3; slot++)
                clone.AssignDataset(_Datasets[slot], channelIndices[slot], slot);
            return clone;
        }

        /// <summary>
        /// The series value at one reading; the humidity ratio itself unless a subclass turns it
        /// into another quantity.
        /// </summary>
        protected virtual double ConvertFromHumidityRatio(double humidityRatio, double dryBulbTemperatureCelsius, double wetBulbTemperatureCelsius, double pressurePascals)
        {
            return humidityRatio;
        }

        /// <summary>
        /// The slots the calculation reads: both temperatures, and the pressure channel while the
        /// pressure comes from one.
        /// </summary>
        private int[] UsedSlots
        {
            // While PressureSource is Value, slot 2 is ignored even if it holds a dataset.
            get { return PressureSource == PressureSource.Channel ? new[] { 0, 1, 2 } : new[] { 0, 1 }; }
        }

        protected override int GetSetLength()
        {
            var slots = UsedSlots;
            // Returns zero while any used slot is empty, and otherwise the shortest source. For
            // example, 100 dry-bulb readings and 95 wet-bulb readings give 95 points.
            return slots.Any(s => _Datasets[s] == null) ? 0 : slots.Min(s => _Datasets[s].Readings.Count);
        }

        protected override void Calculate(int startIndex)
        {
            // The bound is re-evaluated on every pass, so a source that grows during the loop
            // extends it.
            for (int i = startIndex; i < GetSetLength(); i++)
            {
                double dryBulb = DatasetConversionHelper.ConvertSingleReading(i, _Datasets[0], channelIndices[0], TemperatureC.Instance, 0.0);
                double wetBulb = DatasetConversionHelper.ConvertSingleReading(i, _Datasets[1], channelIndices[1], TemperatureC.Instance, 0.0);
                // A fixed pressure is converted to absolute pascals, so 101.325 kPa becomes 101325
                // Pa.
                double pressure = PressureSource == PressureSource.Channel ? GetChannelPressure(i) : PressureUnit.Convert(PressureValue, PascalsA.Instance);
                double humidityRatio = _calc.GetHumRatioFromTWetBulb(dryBulb, wetBulb, pressure);
                // Each point takes its status and time from the dry-bulb source at the same
                // reading.
                AddPoint(ConvertFromHumidityRatio(humidityRatio, dryBulb, wetBulb, pressure), _Datasets[0].Readings[i].ChannelValues[channelIndices[0]].Status, _Datasets[0].Time[i], i);
            }
        }

        /// <summary>
        /// The pressure channel's reading in absolute pascals; a gauge reading is taken over the
        /// standard atmosphere.
        /// </summary>
        private double GetChannelPressure(int reading)
        {
            // The sensor unit's base decides the conversion. For example, a gauge reading of 5000
            // Pa gives 106325 Pa absolute.
            bool gauge = _Datasets[2].Device.Channels[channelIndices[2]].SensorUnit.Base == UnitBase.GaugePressure;
            return gauge
                ? DatasetConversionHelper.ConvertSingleReading(reading, _Datasets[2], channelIndices[2], PascalsG.Instance, 0.0) + 101325
                : DatasetConversionHelper.ConvertSingleReading(reading, _Datasets[2], channelIndices[2], PascalsA.Instance, 0.0);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // These keys match the ones the deserialization constructor reads. The sources and the
            // unit are written by the base.
            info.AddValue("TemperatureSource", TemperatureSource);
            info.AddValue("PressureSource", PressureSource);
            info.AddValue("PressureValue", PressureValue);
            info.AddValue("PressureUnit", PressureUnit);
        }
    }
}
