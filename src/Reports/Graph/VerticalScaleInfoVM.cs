/*
 * Presents one vertical axis scale for editing. Min, Max and the selected unit read and write the
 * wrapped VerticalScaleInfo directly. Next to it the class keeps a reference range (_fromMin,
 * _fromMax, _fromUnit) holding the last values the user entered and their unit. Choosing another
 * unit through SelectedItem converts that reference range into the new unit and writes it back
 * through the Min and Max setters. During that write, _isManuallyUpdating turns off the setters'
 * bookkeeping so the reference stays in place.
 */
namespace LORRIRIA.Reports.Graph
{
    using VelleNix.Units;
    using MTCommon;
    using MTCommon.Extensions;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using LORRIRIA.Alarming;

    public sealed class VerticalScaleInfoVM : NotifyPropertyChangedBase, ISelectedItem<Unit>
    {
        private AxisInfo _axis;
        private Unit _fromUnit;
        private double _fromMin;
        private double _fromMax;
        private Unit _baseUnit;
        private readonly ObservableCollection<Unit> _availableUnits;

        private readonly VerticalScaleInfo _scale;
        /// <summary>
        /// True only while UpdateUnitValues writes converted values, which makes TryConvertValue
        /// and UpdateDefaultUnit do nothing.
        /// </summary>
        private bool _isManuallyUpdating;

        public VerticalScaleInfoVM(VerticalScaleInfo scale, AxisInfo axis, IEnumerable<Unit> availableUnits)
        {
            _axis = axis;
            _baseUnit = _axis.BaseUnit;
            _fromUnit = scale.Unit;
            _scale = scale;
            _fromMin = scale.Min;
            _fromMax = scale.Max;
            _availableUnits = new ObservableCollection<Unit>(availableUnits);
        }

        public string Title
        {
            get
            {
                var label = string.Empty;
                if (SelectedItem != null)
                {
                    label = SelectedItem.Label;
                }
                // With no unit selected, the caption still shows the unit type description, but
                // with an empty label.
                return string.Format(Properties.Strings.Strings.Caption__UnitFormat, this.UnitType.GetDescription(), label);
            }
        }

        internal AxisInfo Axis { get { return _axis; } }

        public UnitType UnitType
        {
            get
            {
                // An axis without a base unit reports UnitType.None instead of failing on the
                // null.
                if (_baseUnit == null)
                {
                    return UnitType.None;
                }
                return _baseUnit.Type;
            }
        }

        public double Min
        {
            get { return _scale.Min; }
            set
            {
                if (!TryConvertValue(value, ref _fromMin))
                {
                    UpdateDefaultUnit();
                }
                _scale.Min = value;
                // Any edit made outside a unit switch makes the current Min, Max and selected unit
                // the new reference range, replacing whatever TryConvertValue stored.
                UpdateDefaultUnit();
                OnPropertyChanged("Min");
            }
        }

        public double Max
        {
            get { return _scale.Max; }
            set
            {
                if (!TryConvertValue(value, ref _fromMax))
                {
                    UpdateDefaultUnit();
                }
                _scale.Max = value;
                UpdateDefaultUnit();
                OnPropertyChanged("Max");
            }
        }

        private bool TryConvertValue(double value, ref double storedValue)
        {
            if (_isManuallyUpdating)
            {
                return true;
            }

            var unit = this.SelectedItem;
            // Conversion happens only when the stored reference unit appears in the selected
            // unit's list of conversions.
            if (unit.AllConversionsEU().Contains(_fromUnit))
            {
                storedValue = unit.Convert(value, _fromUnit);
                return true;
            }
            return false;
        }

        private void UpdateDefaultUnit()
        {
            if (_isManuallyUpdating)
            {
                return;
            }

            _fromMin = this.Min;
            _fromMax = this.Max;
            _fromUnit = this.SelectedItem;
        }

        private void UpdateUnitValues()
        {
            Unit unit = this.SelectedItem;
            // The reference is not moved during this write, so switching from unit A to B and then
            // to C converts the A values each time rather than the B results. For example, a range
            // entered as 0 to 100 in A is converted from those same two numbers on every later
            // switch.
            if (_fromUnit.AllConversionsEU().Contains(unit))
            {
                _isManuallyUpdating = true;
                Min = _fromUnit.Convert(_fromMin, unit);
                Max = _fromUnit.Convert(_fromMax, unit);
                _isManuallyUpdating = false;
            }
            else
            {
                // With no conversion path, the numbers are kept as they are and read in the new
                // unit, which becomes the reference.
                _fromUnit = unit;
            }
        }

        public Unit SelectedItem
        {
            get { return _scale.Unit; }
            set
            {
                // Only the identical instance is ignored; an equal but distinct Unit object still
                // triggers conversion.
                if (ReferenceEquals(_scale.Unit, value))
                {
                    return;
                }

                _scale.Unit = value;
                UpdateUnitValues();
                OnPropertyChanged("SelectedItem");
                OnPropertyChanged("Title");
            }
        }

        public ObservableCollection<Unit> Items { get { return _availableUnits; } }
    }
}
