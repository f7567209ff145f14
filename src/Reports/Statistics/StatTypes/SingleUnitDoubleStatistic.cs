using System;
using VelleNix.Units;

namespace LORRIRIA.Reports.Statistics.StatTypes
{
    /// <summary>
    /// The base of statistics with a threshold in a unit. Changing the unit converts the threshold
    /// to it, when the two units convert.
    /// </summary>
    [Serializable()]
    public abstract class SingleUnitDoubleStatistic : Statistic, ISetUnitDefault
    {
        private double _threshold;
        public double Threshold
        {
            get { return this._threshold; }
            set
            {
                if (value == this._threshold)
                    return;

                this._threshold = value;
                OnPropertyChanged(nameof(Threshold));
                OnCalculationChanged();
            }
        }

        private Unit _unit;
        public Unit Unit
        {
            get { return this._unit; }
            set
            {
                if (value == this._unit)
                    return;

                var oldUnit = this._unit;
                this._unit = value;
                if (oldUnit != null && value != null && oldUnit.Base == value.Base)
                    CalculateThresholdValues(oldUnit, value);
                OnPropertyChanged(nameof(Unit));
                OnCalculationChanged();
            }
        }

        /// <summary>
        /// The name format; its placeholders are filled by GetFormattedName.
        /// </summary>
        protected abstract string FormattedNameResource { get; }

        public override string Name
        {
            get { return GetFormattedName(FormattedNameResource); }
        }

        protected virtual string GetFormattedName(string format)
        {
            // The placeholders are {0} threshold and {1} unit label.
            return string.Format(format, Threshold, Unit.GetLabelOrDefault());
        }

        protected virtual void CalculateThresholdValues(Unit oldUnit, Unit newUnit)
        {
            Threshold = oldUnit.Convert(Threshold, newUnit);
        }

        protected override void OnCalculationChanged()
        {
            // The name shows the settings.
            OnPropertyChanged(nameof(Name));
            base.OnCalculationChanged();
        }

        public void SetUnitDefault(Unit unit)
        {
            Unit = unit;
        }

        /// <summary>
        /// The threshold in the given unit, or null when the units do not convert. Without a unit
        /// of its own the threshold is taken as it is.
        /// </summary>
        protected double? GetThreshold(Unit unit)
        {
            if (Unit == null || unit == null)
                return Threshold;
            if (Unit.Base != unit.Base)
                return null;
            return Unit.Convert(Threshold, unit);
        }
    }
}
