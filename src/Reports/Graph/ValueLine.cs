/*
 * Defines a horizontal graph line drawn at a value in a unit, whose label shows that value rounded
 * to a precision the derived class supplies through GetPrecision. The value is kept in display
 * units in _displayValue. ProcessLineValue and GetNormalizedValue convert it from and to the
 * report's normalised scale through Report.Normaliser, keyed by the unit's base. Changing the unit
 * or the value reruns label text and line and label placement only once a report is attached.
 * Round and the label format rely on UpdatePrecisionResolution, which ProcessReportAttached and
 * OnUnitChanged call. The line's colour follows the unit or a provider brush while UseDefaultColor
 * is set, and that flag is serialised.
 */
namespace LORRIRIA.Reports.Graph
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using System.Windows.Controls;
    using System.Windows.Media;
    using VelleNix;
    using VelleNix.Units;
    using LORRIRIA.Reports.DSViewStates;

    public abstract class ValueLine : GraphLine
    {
        #region Members

        private Unit _unit;
        private double _displayValue;
        private bool _useDefaultColor = true;
        /// <summary>
        /// Black until a unit change or a provider notification replaces it.
        /// </summary>
        private SolidColorBrush _defaultBrush = new SolidColorBrush(Colors.Black);
        /// <summary>
        /// Starts false, so IsVisible is false until a derived class sets CanBeVisible.
        /// </summary>
        private bool _canBeVisible = false;
        private int _precision;
        private double _resolution;
        /// <summary>
        /// Plain format until UpdatePrecisionResolution replaces it with one based on the
        /// precision.
        /// </summary>
        private string _valueFormat = "{0}";
        private string _fullLabel = string.Empty;

        #endregion

        #region Construction

        public ValueLine()
        {
        }

        protected ValueLine(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Entries are scanned by name, so data without "_useDefaultColor" keeps the default of
            // true; GetBoolean on a missing name would throw.
            foreach (SerializationEntry entry in info)
            {
                if (entry.Name == "_useDefaultColor")
                    this.UseDefaultColor = info.GetBoolean(entry.Name);
            }
        }

        #endregion

        #region Properties

        protected double DisplayValue { get { return _displayValue; } }

        protected SolidColorBrush DefaultBrush
        {
            get { return this._defaultBrush; }
            set
            {
                // Reference comparison, so a new brush of the same colour still counts as a
                // change.
                if (_defaultBrush == value)
                    return;

                _defaultBrush = value;
                OnPropertyChanged("DefaultBrush");
                OnPropertyChanged("IsDirty");
            }
        }
    
        public Unit Unit
        {
            get { return this._unit; }
            set
            {
                // An equivalent unit is ignored, but while no unit is set any value is taken.
                // OnUnitChanged runs before the notifications, so brush, precision and placement
                // are already updated when listeners hear of the new unit.
                if (_unit != null && _unit.Matches(value))
                    return;

                Unit oldValue = _unit;
                _unit = value;
                OnUnitChanged(oldValue, _unit);
                OnPropertyChanged("Unit");
                OnPropertyChanged("IsDirty");
            }
        }

        public bool UseDefaultColor
        {
            get { return this._useDefaultColor; }
            set
            {
                if (_useDefaultColor == value) return;
                this._useDefaultColor = value;
                OnPropertyChanged("UseDefaultColor");
                OnPropertyChanged("IsDirty");
            }
        }

        protected bool CanBeVisible
        {
            get { return this._canBeVisible; }
            set
            {
                if (_canBeVisible == value) return;
                this._canBeVisible = value;
                OnPropertyChanged("CanBeVisible");
                OnPropertyChanged(nameof(IsVisible));
                UpdateLabelPlacement();
            }
        }

        public sealed override bool IsVisible
        {
            // Shown only when the derived class allows it and the user has it visible.
            get { return _canBeVisible ? IsUserVisible : false; }
        }

        #endregion

        #region Methods

        protected override Orientation Orientation
        {
            get
            {
                return Orientation.Horizontal;
            }
        }

        protected override SolidColorBrush GetBrush()
        {
            if (this.UseDefaultColor)
            {
                return this._defaultBrush;
            }

            return base.GetBrush();
        }

        protected virtual void OnUnitChanged(Unit oldUnit, Unit newUnit)
        {
            if (this.UseDefaultColor)
            {
                // Create a brush based on the unit's color.
                System.Drawing.Color c = _unit.Color;
                // Alpha is forced to 255 so the unit colour is always opaque. Setting it through
                // the property raises DefaultBrush and IsDirty.
                this.DefaultBrush = new SolidColorBrush(Color.FromArgb(
                    255,
                    c.R,
                    c.G,
                    c.B));

                if (this.LineBrush == null) // In case this method is called in the derived class constructor before the report is set.
                    this.LineBrush = this._defaultBrush;
            }

            // Precision comes first because UpdateLabelText formats with _valueFormat.
            if (this.Report != null)
            {
                UpdatePrecisionResolution();
                UpdateLabelText();
                UpdateLinePlacement();
                UpdateLabelPlacement();
            }
        }

        protected void OnDisplayValueChanged(double value)
        {
            _displayValue = value;

            // Before a report is attached the value is stored unrounded, because precision and
            // resolution are not yet computed.
            if (this.Report != null) // Set after initialisation.
            {
                _displayValue = this.Round(_displayValue);
                UpdateLabelText();
                UpdateLinePlacement();
                UpdateLabelPlacement();
            }
        }

        protected override void ProcessLineValue(double value)
        {
            // Converts the normalised plot value back into this line's unit, then snaps it to the
            // current resolution.
            _displayValue = Report.Normaliser[this.Unit.Base].Denormalise(value);
            _displayValue = this.Round(_displayValue);
        }

        protected override double GetNormalizedValue()
        {
            // NaN marks a line with no unit, or a unit the normaliser does not know.
            if (this.Unit != null && this.Report.Normaliser.ContainsUnit(this.Unit))
                return this.Report.Normaliser[this.Unit.Base].Normalise(_displayValue);

            return double.NaN;
        }

        protected sealed override string GetFullLabel()
        {
            if (this.Unit == null)
                return this.DisplayLabel;

            // For example, a DisplayLabel of "Limit", a formatted value of "25.0" and a unit label
            // of "°C" give "Limit 25.0 °C"; a blank label gives "25.0 °C".
            string valueString = string.Format(_valueFormat, _displayValue) + " " + Unit.Label;

            if (string.IsNullOrWhiteSpace(this.DisplayLabel))
            {
                return valueString;
            }
            else
            {
                return string.Format("{0} {1}", this.DisplayLabel, valueString);
            }
        }

        protected double Round(double value)
        {
            // Snaps to a multiple of the resolution, then rounds to the precision to drop
            // floating-point residue. With precision 2 and resolution 0.01, 3.14159 gives 314.159,
            // which rounds to 314, then 3.14. Math.Round rounds midpoints to even, so at
            // resolution 1, 2.5 becomes 2.
            return Math.Round((Math.Round(value / _resolution)) * _resolution, this._precision);
        }

        protected void provider_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var provider = sender as DataGraphProvider;
            if (provider != null)
            {
                // Only these two names copy the provider's LineBrush into DefaultBrush. Senders
                // that are not DataGraphProvider are ignored.
                switch (e.PropertyName)
                {
                    case "CurrentlyVisible":
                    case "IsDirty":
                        this.DefaultBrush = provider.LineBrush;
                        break;
                }
            }
        }

        protected void DefaultChannel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only placement is redone here; the label text is not updated.
            if (e.PropertyName.Equals("Unit"))
            {
                UpdateLinePlacement();
                UpdateLabelPlacement();
            }
        }

        protected void UpdatePrecisionResolution()
        {
            // Resolution is derived from the precision, so precision must be computed first.
            _precision = GetPrecision();
            _resolution = GetResolution(_precision);
            _valueFormat = "{0:" + ViewStateBase.GetValueStringFormat(_precision) + "}";
        }

        protected virtual double GetResolution(double precision)
        {
            // For example, precision 3 gives 0.001. Derived lines may override this to use a
            // different step.
            return Math.Pow(10, -precision);
        }

        protected override void ProcessReportAttached()
        {
            this.UpdatePrecisionResolution();
        }

        /// <summary>
        /// Number of decimal places; it drives both the rounding step and the label format.
        /// </summary>
        protected abstract int GetPrecision();

        #endregion

        #region ToString

        public override string ToString()
        {
            return this.Name;
        }

        #endregion

        #region Compare

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // The key must match the name read in the serialization constructor.
            info.AddValue("_useDefaultColor", this.UseDefaultColor);
        }

        public int CompareTo(ValueLine other)
        {
            // Null, and any non-ValueLine passed through CompareTo(object), returns -1, so this
            // line sorts before it. Otherwise lines sort by the culture-sensitive order of Name.
            if (other == null)
            {
                return -1;
            }
            else
            {
                return this.Name.CompareTo(other.Name);
            }
        }

        public override int CompareTo(object obj)
        {
            return CompareTo(obj as ValueLine);
        }

        #endregion
    }
}
