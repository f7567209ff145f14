using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using LORRIRIA.Reports.DSViewStates;
using VelleNix.Units;

namespace LORRIRIA.Reports.Graph
{
    /// <summary>
    /// A line at a value the user sets or drags it to. The value is also kept in its base unit, so
    /// that a change to a unit it converts to shows the same level in the new unit.
    /// </summary>
    [Serializable]
    public class FixedValueLine : ValueLine
    {
        private Unit _baseUnit;
        private double _baseValue;

        public FixedValueLine()
        {
        }

        protected FixedValueLine(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _baseUnit = (Unit)info.GetValue("BaseUnit", typeof(Unit));
            _baseValue = info.GetDouble("BaseValue");
            Unit = (Unit)info.GetValue("Unit", typeof(Unit));
            OnDisplayValueChanged(info.GetDouble("Value"));
        }

        public override string Name
        {
            get { return Properties.LineManagementRes.FixedValueLineName; }
        }

        public override string Description
        {
            get { return Properties.LineManagementRes.FixedValueLineDesc; }
        }

        protected override bool CanDrag
        {
            get { return true; }
        }

        public double Value
        {
            get { return DisplayValue; }
            set
            {
                if (DisplayValue == value)
                    return;
                OnDisplayValueChanged(value);
                OnPropertyChanged("Value");
            }
        }

        /// <summary>
        /// The unit the value is kept in; the line's unit is one it converts to.
        /// </summary>
        public Unit BaseUnit
        {
            get { return _baseUnit; }
            set { if (_baseUnit == value) return; _baseUnit = value; UpdateBaseValue(); OnPropertyChanged("BaseUnit"); }
        }

        /// <summary>
        /// Keeps the current value, in the base unit.
        /// </summary>
        public void UpdateBaseValue()
        {
            if (_baseUnit != null && Unit != null)
                _baseValue = Unit.Convert(Value, _baseUnit);
        }

        protected override void OnUnitChanged(Unit oldUnit, Unit newUnit)
        {
            base.OnUnitChanged(oldUnit, newUnit);
            if (_baseUnit == null)
                _baseUnit = newUnit;
            else if (newUnit.Base == _baseUnit.Base)
                OnDisplayValueChanged(_baseUnit.Convert(_baseValue, newUnit));
            OnPropertyChanged("Value");
        }

        protected override void ProcessLineValue(double value)
        {
            base.ProcessLineValue(value);
            UpdateBaseValue();
            OnPropertyChanged("Value");
        }

        /// <summary>
        /// A new line takes the unit of the report's first series.
        /// </summary>
        protected override void ProcessReportAttached()
        {
            if (Unit == null && Report.Children.Count > 0)
                Unit = Report.Children[0].Unit;
            base.ProcessReportAttached();
            CanBeVisible = Unit != null;
            if (Unit != null)
                Plotter = Report.GetPlotterFromBaseUnit(_baseUnit, Unit);
            OnDisplayValueChanged(DisplayValue);
        }

        protected override int GetPrecision()
        {
            return Unit != null ? Unit.RoundDigits : 2;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("BaseUnit", _baseUnit);
            info.AddValue("BaseValue", _baseValue);
            info.AddValue("Unit", Unit);
            info.AddValue("Value", Value);
        }
    }

    /// <summary>
    /// A line at a value calculated from the readings of series. It is shown only while a series
    /// it is calculated from is.
    /// </summary>
    [Serializable]
    public abstract class CalculatedValueLine : ValueLine
    {
        protected CalculatedValueLine()
        {
        }

        protected CalculatedValueLine(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>The value in the line's unit, or NaN when it cannot be calculated.</summary>
        protected abstract double Calculate();

        protected abstract void UpdateCanBeVisible();

        /// <summary>Calculates the value again after its readings or settings changed.</summary>
        protected void OnCalculationChanged()
        {
            OnDisplayValueChanged(Calculate());
        }

        protected override void ProcessReportAttached()
        {
            base.ProcessReportAttached();
            OnCalculationChanged();
        }
    }

    public abstract partial class SingleChannelCalculatedValueLine
    {
        protected SingleChannelCalculatedValueLine()
        {
        }

        private void channel_ViewPointsChanged(object sender, ViewPointsChangedEventArgs e)
        {
            OnCalculationChanged();
        }

        private void channel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "Unit":
                    Unit = _channel.View.Unit;
                    UpdatePrecisionResolution();
                    OnCalculationChanged();
                    break;
                case "Visible":
                    UpdateCanBeVisible();
                    break;
            }
        }
    }

    /// <summary>
    /// A line calculated from several series of one unit family; it takes its unit, plotter and
    /// colour from the first.
    /// </summary>
    [Serializable]
    public abstract class MultiChannelCalculatedValueLine : CalculatedValueLine
    {
        private readonly ObservableCollection<DataGraphProvider> _channels = new ObservableCollection<DataGraphProvider>();
        /// <summary>
        /// The saved series, held until a report is attached and its providers can be searched.
        /// </summary>
        private ViewStateBase[] _tempChannels;

        protected MultiChannelCalculatedValueLine()
        {
            _channels.CollectionChanged += Channels_CollectionChanged;
        }

        protected MultiChannelCalculatedValueLine(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _channels.CollectionChanged += Channels_CollectionChanged;
            var destination = context.Context as ISerializerDestination;
            _tempChannels = ((long[])info.GetValue("Channels", typeof(long[]))).Select(destination.FetchDSVS).ToArray();
        }

        public ObservableCollection<DataGraphProvider> Channels
        {
            get { return _channels; }
        }

        private void Channels_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (DataGraphProvider channel in e.OldItems)
                    Unhook(channel);
            if (e.NewItems != null)
                foreach (DataGraphProvider channel in e.NewItems)
                {
                    channel.PropertyChanged += provider_PropertyChanged;
                    channel.View.ViewPointsChanged += Channel_ViewPointsChanged;
                    channel.View.PropertyChanged += Channel_PropertyChanged;
                }

            var first = _channels.FirstOrDefault();
            if (first != null && Report != null)
            {
                Unit = first.View.Unit;
                Plotter = Report.GetPlotterFromBaseUnit(first.View.ViewBaseUnit, first.View.Unit);
                DefaultBrush = first.LineBrush;
            }
            UpdateCanBeVisible();
            if (Report != null)
            {
                UpdatePrecisionResolution();
                OnCalculationChanged();
            }
        }

        private void Unhook(DataGraphProvider channel)
        {
            channel.PropertyChanged -= provider_PropertyChanged;
            channel.View.ViewPointsChanged -= Channel_ViewPointsChanged;
            channel.View.PropertyChanged -= Channel_PropertyChanged;
        }

        private void Channel_ViewPointsChanged(object sender, ViewPointsChangedEventArgs e)
        {
            OnCalculationChanged();
        }

        private void Channel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Visible")
                UpdateCanBeVisible();
            else if (e.PropertyName == "Unit" && _channels.Count > 0 && sender == _channels[0].View)
            {
                Unit = _channels[0].View.Unit;
                UpdatePrecisionResolution();
                OnCalculationChanged();
            }
        }

        protected override void ProcessReportAttached()
        {
            if (_tempChannels != null)
            {
                foreach (var view in _tempChannels)
                {
                    var channel = Report.Providers.FirstOrDefault(p => p.View == view);
                    if (channel != null)
                        _channels.Add(channel);
                }
                _tempChannels = null;
            }
            base.ProcessReportAttached();
        }

        protected override void ProcessReportDetached()
        {
            base.ProcessReportDetached();
            foreach (var channel in _channels)
                Unhook(channel);
        }

        protected override void UpdateCanBeVisible()
        {
            CanBeVisible = _channels.Any(c => c.Visible);
        }

        protected override int GetPrecision()
        {
            return _channels.Count > 0 ? _channels[0].View.Precision : 2;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            var destination = context.Context as ISerializerDestination;
            info.AddValue("Channels", _channels.Select(c => destination.StoreObject(c.View)).ToArray());
        }
    }

    /// <summary>
    /// The mean kinetic temperature of all readings of the selected series: the temperature that,
    /// held constant, would age a product as much as the readings did.
    /// </summary>
    [Serializable]
    public class MeanKineticTemperatureValueLine : MultiChannelCalculatedValueLine
    {
        /// <summary>The activation energy over the gas constant, in kelvin (83.144 kJ/mol).</summary>
        private const double ActivationEnergyOverR = 83.144 / 0.0083144;

        public MeanKineticTemperatureValueLine()
        {
        }

        protected MeanKineticTemperatureValueLine(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override string Name
        {
            get { return Properties.LineManagementRes.MKTValueLineName; }
        }

        public override string Description
        {
            get { return Properties.LineManagementRes.MKTValueLineDesc; }
        }

        /// <summary>
        /// MKT = (ΔH/R) / -ln(Σ exp(-ΔH/(R·Tᵢ)) / n), over every reading of every series in kelvin.
        /// </summary>
        protected override double Calculate()
        {
            if (Unit == null)
                return double.NaN;
            var kelvin = Channels.SelectMany(c => c.View.Values.Select(v => c.View.Unit.Convert(v.Value, TemperatureK.Instance))).ToList();
            if (kelvin.Count == 0)
                return double.NaN;
            double mean = kelvin.Sum(t => Math.Exp(-ActivationEnergyOverR / t)) / kelvin.Count;
            return TemperatureK.Instance.Convert(ActivationEnergyOverR / -Math.Log(mean), Unit);
        }
    }
}
