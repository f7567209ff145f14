/*
 * Abstract base for a serializable view of one series of readings. Derived classes supply times,
 * statuses, alarms and the values list, while this class caches that list, its resolution and
 * range, and keeps unit, title, visibility, selection and header mode with change notification and
 * a Modified flag. Values, Resolution and Range call PrepareValues the first time _values is null
 * and then return whatever it left behind. Changing Unit after values exist calls OnUnitChanged so
 * the derived class can convert them. Serialization stores title, unit, flags, selection and
 * header mode, adds annotations only for file contexts, and clears Modified on both save and load.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using VelleNix;
using VelleNix.Channels;
using static VelleNix.Device;
using VelleNix.Units;
using MTCommon;
using LORRIRIA.Reports.Alarms;

namespace LORRIRIA.Reports.DSViewStates
{
    /// <summary>
    /// Implementing ISerializable means the protected constructor and GetObjectData below decide
    /// exactly which fields are stored and restored.
    /// </summary>
    [Serializable]
    public abstract class ViewStateBase : ModificationAndNotifyPropertyBase, IHaveDatabaseKey, IDisposable, ISerializable
    {
        public abstract IList<DateTime> Time { get; }
        public abstract IList<ReadingStatus> Status { get; }
        public abstract IList<AlarmTypes> Alarms { get; }

        /// <summary>
        /// Called lazily by Values, Resolution and Range while _values is null; Values wraps
        /// whatever it leaves in _values, so it has to leave a non-null collection there.
        /// </summary>
        protected abstract void PrepareValues();
        /// <summary>
        /// Consulted by the Unit setter only when a current unit already exists; returning false
        /// makes the assignment a silent no-op.
        /// </summary>
        protected abstract bool ValidateUnit(Unit newUnit);
        /// <summary>
        /// Runs after _currentUnit already holds the new unit, and only when values have been
        /// prepared.
        /// </summary>
        protected abstract void OnUnitChanged();
        public abstract string ChannelHeaderText { get; }
        protected abstract void GetAnnotations();

        #region Events

        public event EventHandler<ViewPointsChangedEventArgs> ViewPointsChanged;

        protected void OnViewPointsChanged(DBox pointAdded)
        {
            OnViewPointsChanged(new[] { pointAdded });
        }

        protected void OnViewPointsChanged(IList<DBox> pointsAdded)
        {
            OnViewPointsChanged(new ViewPointsChangedEventArgs(pointsAdded));
        }

        protected void OnViewPointsChanged()
        {
            OnViewPointsChanged(new ViewPointsChangedEventArgs());
        }

        /// <summary>
        /// Copying the delegate to a local means an unsubscribe between the null check and the call
        /// cannot leave a null handler to invoke.
        /// </summary>
        protected void OnViewPointsChanged(ViewPointsChangedEventArgs args)
        {
            var handler = ViewPointsChanged;
            if (handler != null)
                handler(this, args);
        }

        #endregion

        private bool _visible = true;
        /// <summary>
        /// The read-only wrapper is cached and rebuilt only after the values are prepared again;
        /// because it is a view over _values, items the derived class adds later show through
        /// without a new wrapper.
        /// </summary>
        public ReadOnlyCollection<DBox> Values
        {
            get
            {
                if (_values == null)
                {
                    PrepareValues();
                    // Drops any wrapper over the previous collection so the next check builds one
                    // around the freshly prepared list.
                    _roValues = null;
                }
                if (_roValues == null)
                    _roValues = new ReadOnlyCollection<DBox>(_values);
                return _roValues;
            }
        }
        protected Collection<DBox> _values;
        protected ReadOnlyCollection<DBox> _roValues;

        public double Resolution
        {
            get
            {
                if (_values == null)
                    PrepareValues();

                return _Resolution;
            }
            protected set
            {
                _Resolution = value;
            }
        }
        private double _Resolution;

        public int Precision
        {
            get
            {
                return _precision;
            }
            protected set
            {
                // Clamps to 0..15 and breaks into an attached debugger when out of range, so 20
                // stores 15 and -1 stores 0; the display format is refreshed either way.
                if (value < 0)
                {
                    if (Debugger.IsAttached)
                        Debugger.Break();
                    _precision = 0;
                }
                else if (value > 15)
                {
                    if (Debugger.IsAttached)
                        Debugger.Break();
                    _precision = 15;
                }
                else
                    _precision = value;
                UpdateValueStringFormat(_precision);
            }
        }
        private int _precision;

        public Unit ViewBaseUnit
        {
            get { return viewBaseUnit; }
            protected set
            {
                if (viewBaseUnit != value)
                {
                    viewBaseUnit = value;
                    OnPropertyChanged("ViewBaseUnit");
                }
            }
        }
        private Unit viewBaseUnit;

        protected Unit _currentUnit;
        public Unit Unit
        {
            get { return _currentUnit; }
            set
            {
                // Null and unchanged units are ignored. When no current unit exists the new one is
                // taken without validation; otherwise ValidateUnit can refuse it.
                if (value == null || value == _currentUnit || (_currentUnit != null && !ValidateUnit(value)))
                    return;

                _currentUnit = value;

                if (_values != null) OnUnitChanged();

                OnPropertyChanged("Unit");
                Modified = true;
            }
        }

        public Range Range
        {
            get
            {
                if (_values == null)
                    PrepareValues();

                return _range;
            }
        }
        protected Range _range;

        private string _title;
        public string Title
        {
            get { return _title; }
            set
            {
                if (_title != value)
                {
                    _title = value;
                    OnPropertyChanged("Title");
                    Modified = true;
                }
            }
        }

        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    OnPropertyChanged("Visible");
                    Modified = true;
                }
            }
        }

        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            // Selection is view state only, so unlike Title or Visible it does not set Modified.
            set { if (_isSelected != value) { _isSelected = value; OnPropertyChanged("IsSelected"); } }
        }

        private int _selectedIndex;
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (_selectedIndex == value)
                    return;

                _selectedIndex = value;
                // Any new index, including -1, marks the view selected.
                IsSelected = true;
                OnPropertyChanged("SelectedIndex");
            }
        }

        private ViewStateHeaderMode _headerMode;
        public ViewStateHeaderMode HeaderMode
        {
            get { return _headerMode; }
            set
            {
                if (_headerMode == value)
                    return;

                _headerMode = value;
                OnPropertyChanged("HeaderMode");
                // ResolvedHeader is notified too, so anything bound to it re-reads after the mode
                // changes.
                OnPropertyChanged("ResolvedHeader");
                Modified = true;
            }
        }

        private string _valueStringFormat;
        public static string GetValueStringFormat(int precision)
        {
            // Zero precision gives "#,##0" with no decimal point; precision 2 gives "#,##0.00".
            if (precision == 0)
                return "#,##0";
            return string.Format("#,##0.{0}", new string('0', precision));
        }

        protected void UpdateValueStringFormat(int precision)
        {
            ValueStringFormat = GetValueStringFormat(precision);
        }

        public string ValueStringFormat
        {
            get
            {
                return _valueStringFormat;
            }
            protected set
            {
                if (_valueStringFormat != value)
                {
                    _valueStringFormat = value;
                    OnPropertyChanged("ValueStringFormat");
                }
            }
        }

        private AnnotationDictionary _annotations;
        public AnnotationDictionary Annotations
        {
            get { return _annotations; }
            protected set { _annotations = value; }
        }

        public void Dispose()
        {
            OnDispose();
        }

        public virtual void OnDispose()
        {
        }

        private long _databaseKey;
        public long DatabaseKey
        {
            get { return _databaseKey; }
            set { _databaseKey = value; }
        }

        public ViewStateBase()
        {
            // Goes through the setter, so construction raises notifications and can set Modified;
            // the deserializing constructor clears it again.
            HeaderMode = (ViewStateHeaderMode)Properties.Settings.Default.DefaultViewHeaderText;
            // Both fields start as the None unit and are assigned directly, bypassing ValidateUnit
            // and OnUnitChanged.
            ViewBaseUnit = _currentUnit = VelleNix.Units.None.Instance;
            // The field is set directly so that the starting -1 does not turn IsSelected on.
            _selectedIndex = -1;
            Title = string.Empty;

            Annotations = new AnnotationDictionary();
        }

        protected ViewStateBase(SerializationInfo info, StreamingContext ctxt)
            : this()
        {
            // Annotations are read only for File contexts, the only ones GetObjectData writes them
            // for.
            if (ctxt.State == StreamingContextStates.File)
            {
                var annotations = (VSAnnotation[])info.GetValue("Annotations", typeof(VSAnnotation[]));
                // Replaces the empty dictionary that this() created; entries are keyed by each
                // annotation's Index.
                Annotations = new AnnotationDictionary();
                foreach (var annotation in annotations)
                    Annotations.Add(annotation.Index, annotation);
            }

            Title = info.GetString("Title");
            Visible = info.GetBoolean("Visible");
            IsSelected = info.GetBoolean("IsSelected");
            // The field is set directly so that IsSelected keeps the flag read just above.
            _selectedIndex = info.GetInt32("SelectedIndex");
            HeaderMode = (ViewStateHeaderMode)info.GetValue("HeaderMode", typeof(ViewStateHeaderMode));
            // Goes through the Unit setter, so ValidateUnit is checked against the None unit set
            // by this(); _values is still null here, so OnUnitChanged does not run, and a null
            // stored unit leaves None in place.
            Unit = (Unit)info.GetValue("Unit", typeof(Unit));

            // The setters above mark the object modified, so the freshly loaded state is reset to
            // unmodified.
            Modified = false;
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (context.State == StreamingContextStates.File)
                info.AddValue("Annotations", Annotations.Values.ToArray());

            info.AddValue("Title", Title);
            info.AddValue("Unit", Unit);
            info.AddValue("Visible", Visible);
            info.AddValue("IsSelected", IsSelected);
            info.AddValue("SelectedIndex", SelectedIndex);
            info.AddValue("HeaderMode", HeaderMode);
            // Saving counts as persisting the state, so Modified is cleared.
            Modified = false;
        }
        #region Util Methods

        protected void UpdateRange(DBox newItem)
        {
            // Only widens the range. Reading Range can call PrepareValues first; with a range of
            // 2..5 and a new value of 7 the result is 2..7.
            _range = new Range(Math.Min(newItem.Value, Range.Minimum), Math.Max(newItem.Value, Range.Maximum));
        }

        protected void UpdateRange()
        {
            // An empty collection gives 0..0 instead of letting Min and Max throw on an empty
            // sequence.
            if (_values.Count == 0)
            {
                _range = new Range(0, 0);
                return;
            }

            _range = new Range(_values.Select(a => a.Value).Min(),
                                _values.Select(a => a.Value).Max());
        }

        /// <summary>
        /// Pairs a resolution step with the number of decimal digits that displays it; each
        /// constructor derives the missing half from the one given.
        /// </summary>
        protected struct PrecisionResolution
        {
            private readonly double _Resolution;
            private readonly int _Precision;

            internal double Resolution { get { return _Resolution; } }

            internal int Precision { get { return _Precision; } }

            internal PrecisionResolution(double resolution, int precision)
            {
                _Resolution = resolution;
                _Precision = precision;
            }

            internal PrecisionResolution(double resolution)
            {
                _Resolution = resolution;
                _Precision = resolution.GetPrecision();
            }

            internal PrecisionResolution(int precision)
            {
                _Precision = precision;
                // A precision of 3 gives a resolution of 0.001.
                _Resolution = Math.Pow(10, (-precision));
            }
        }

        /// <summary>
        /// Checks cases in order and returns the first that applies, falling back to the target
        /// unit's RoundDigits.
        /// </summary>
        protected static PrecisionResolution GetPrecisionResolution(Unit baseUnit, Channel channel, Unit unit, double deviceReadingIntervalSeconds)
        {
            // The target unit has the same type as the unit the channel shows (display unit for
            // thermocouples, sensor unit otherwise), so the channel resolution is converted from
            // the sensor unit and the precision follows from it.
            if (((channel.HasThermocouple && channel.DisplayUnit.Type == unit.Type) ||
                (!channel.HasThermocouple && channel.SensorUnit.Type == unit.Type)))
                return new PrecisionResolution(ConvertResolution(channel.SensorUnit, channel, unit));

            if (unit is EngineeringUnit || unit is DerivedUnit)
            {
                // Rate units scale by the device reading interval; all others use one second.
                var readingInterval = unit is RateUnit ? deviceReadingIntervalSeconds : 1;
                var precision = (channel.Resolution * channel.SensorUnit.GetRelativeGain(unit, readingInterval)).GetPrecision();
                // Keeps the larger of the precision needed for the converted resolution and the
                // precision needed for one converted sensor unit.
                precision = Math.Max(precision, channel.SensorUnit.Convert(1, unit, readingInterval).GetPrecision());
                return new PrecisionResolution(precision);
            }

            // Thermocouple channel with a same-type target on a different base: one step at the
            // sensor unit's RoundDigits is scaled by the gain, so RoundDigits 1 means 0.1 times
            // the gain.
            if (channel.HasThermocouple && channel.SensorUnit.Type == unit.Type &&
                channel.SensorUnit.Base != unit.Base)
                return new PrecisionResolution(Math.Pow(10, (-channel.SensorUnit.RoundDigits)) * channel.SensorUnit.GetRelativeGain(unit));

            if (channel.SensorUnit.Type == UnitType.Duration && unit.Type == UnitType.None)
            {
                // One decimal digit fewer than the channel resolution needs, so a channel whose
                // resolution has precision 3 gives b = 0.01 before scaling by the TemperatureC
                // gain.
                var b = Math.Pow(10, (-(channel.Resolution.GetPrecision() - 1)));
                var resolution = b * VelleNix.Units.TemperatureC.Instance.GetRelativeGain(unit, b);
                return new PrecisionResolution(resolution);
            }

            // Precision is the unit's RoundDigits, and the resolution is 10 to the minus that.
            return new PrecisionResolution(unit.RoundDigits);
        }

        protected static double ConvertResolution(Unit baseUnit, Channel channel, Unit unit, double readingIntervalSeconds = 1)
        {
            // No conversion is needed when the target is the base unit or a thermocouple channel's
            // own display unit.
            if (unit == baseUnit || ((channel.HasThermocouple && channel.DisplayUnit == unit)))
                return channel.Resolution;

            // Thermocouple resolutions are converted from the display unit; Abs keeps the step
            // positive when the gain is negative.
            if (channel.HasThermocouple)
                return Math.Abs(channel.Resolution * channel.DisplayUnit.GetRelativeGain(unit));

            // Other channels convert from the base unit, passing the reading interval so rate
            // units scale correctly.
            return Math.Abs(channel.Resolution * baseUnit.GetRelativeGain(unit, readingIntervalSeconds));
        }

        #endregion
    }
}
