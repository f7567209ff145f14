// Stand-in for the device library: the unit model. Every unit belongs to a family (Base) and
// converts through the family's reference unit, so any two units of one family convert exactly.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;

namespace VelleNix.Units
{
    public enum UnitType
    {
        None,
        Temperature,
        DewPoint,
        Humidity,
        BarometricPressure,
        Pressure,
        Altitude,
        WaterLevel,
        Voltage,
        Current,
        Resistance,
        Acceleration,
        pH,
        Pulse,
        State,
        Duration,
        WireLength,
        Lethality,
        Pasteurization
    }

    /// <summary>The family a unit converts within; its reference unit has gain 1 and offset 0.</summary>
    public enum UnitBase
    {
        None,
        Temperature,
        DewPoint,
        RelativeHumidity,
        AbsoluteHumidity,
        AbsolutePressure,
        GaugePressure,
        WaterLevel,
        Voltage,
        Current,
        Resistance,
        Acceleration,
        pH,
        Pulse,
        State,
        Lethality,
        Pasteurization
    }

    [Serializable]
    public abstract class Unit : ISerializable
    {
        private static List<Unit> _allUnits;
        private readonly double _gain;
        private readonly double _offset;

        /// <summary>A unit whose value v is v * gain + offset in the reference unit of its family.</summary>
        protected Unit(string label, UnitType type, UnitBase unitBase, double gain, double offset, int roundDigits)
        {
            Label = label;
            Type = type;
            Base = unitBase;
            _gain = gain;
            _offset = offset;
            RoundDigits = roundDigits;
        }

        public string Label { get; }

        public UnitType Type { get; }

        public UnitBase Base { get; }

        public int RoundDigits { get; }

        public Color Color
        {
            get
            {
                switch (Type)
                {
                    case UnitType.Temperature: return Color.Red;
                    case UnitType.DewPoint: return Color.DarkCyan;
                    case UnitType.Humidity: return Color.Blue;
                    case UnitType.BarometricPressure:
                    case UnitType.Pressure:
                    case UnitType.Altitude: return Color.Green;
                    case UnitType.WaterLevel: return Color.Teal;
                    case UnitType.Voltage: return Color.DarkOrange;
                    case UnitType.Current: return Color.Purple;
                    default: return Color.Black;
                }
            }
        }

        /// <summary>Every unit type a value of this unit can be converted to, its own first.</summary>
        public virtual IList<UnitType> ConversionTypes
        {
            get { return new[] { Type }.Concat(AllUnits.Where(u => u.Base == Base).Select(u => u.Type)).Distinct().ToList(); }
        }

        /// <summary>The user-scaled units offered for this unit; standard units have none.</summary>
        public virtual IEnumerable<Unit> EngineeringConversions
        {
            get { return Enumerable.Empty<Unit>(); }
        }

        /// <summary>One shared instance of every standard unit.</summary>
        public static IEnumerable<Unit> AllUnits
        {
            get
            {
                if (_allUnits == null)
                {
                    _allUnits = typeof(Unit).Assembly.GetTypes()
                        .Where(t => t.IsSubclassOf(typeof(Unit)) && !t.IsAbstract)
                        .Select(t => t.GetField("Instance")?.GetValue(null)).OfType<Unit>().ToList();
                }
                return _allUnits;
            }
        }

        public static IEnumerable<Unit> GetUnitsByType(UnitType type)
        {
            return AllUnits.Where(u => u.Type == type);
        }

        /// <summary>The reference unit of a family, or null for an unknown family.</summary>
        public static Unit GetUnitFromBase(UnitBase unitBase)
        {
            return AllUnits.FirstOrDefault(u => u.Base == unitBase && u._gain == 1 && u._offset == 0);
        }

        protected virtual double ToBase(double value)
        {
            return value * _gain + _offset;
        }

        protected virtual double FromBase(double value)
        {
            return (value - _offset) / _gain;
        }

        /// <summary>Converts a value of this unit to another unit of its family; None passes values through.</summary>
        public double Convert(double value, Unit to)
        {
            if (to == null)
                throw new ArgumentNullException(nameof(to));
            if (Matches(to) || Base == UnitBase.None || to.Base == UnitBase.None)
                return value;
            if (to.Base != Base)
                throw new ArgumentException(string.Format("Cannot convert {0} to {1}.", Label, to.Label), nameof(to));
            return to.FromBase(ToBase(value));
        }

        /// <summary>
        /// Converts a change over one reading interval; a rate unit on either side scales it by its period.
        /// </summary>
        public double Convert(double value, Unit to, double readingIntervalSeconds)
        {
            RateUnit fromRate = this as RateUnit;
            RateUnit toRate = to as RateUnit;
            if (fromRate == null && toRate == null)
                return Convert(value, to);
            double perInterval = fromRate == null ? value : value * readingIntervalSeconds / fromRate.Period.TotalSeconds;
            double changed = perInterval * (fromRate?.SourceUnit ?? this).GetRelativeGain(toRate?.SourceUnit ?? to);
            return toRate == null ? changed : changed * toRate.Period.TotalSeconds / readingIntervalSeconds;
        }

        /// <summary>Converts a value that needs a temperature to convert, such as humidity.</summary>
        public virtual double Convert(double value, Unit to, double temperature, Unit temperatureUnit)
        {
            return Convert(value, to);
        }

        /// <summary>How much a value in the other unit changes per unit change of this one.</summary>
        public double GetRelativeGain(Unit to)
        {
            return Convert(1, to) - Convert(0, to);
        }

        public double GetRelativeGain(Unit to, double readingIntervalSeconds)
        {
            return Convert(1, to, readingIntervalSeconds) - Convert(0, to, readingIntervalSeconds);
        }

        public virtual bool Matches(Unit other)
        {
            return Equals(other);
        }

        public override string ToString()
        {
            return Label;
        }

        /// <summary>Standard units serialize by name and come back as their shared instance.</summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.SetType(typeof(UnitReference));
            info.AddValue("name", GetType().FullName);
        }

        [Serializable]
        private sealed class UnitReference : IObjectReference
        {
            private string name = null;

            public object GetRealObject(StreamingContext context)
            {
                return AllUnits.First(u => u.GetType().FullName == name);
            }
        }
    }

    public static class UnitLabelExtensions
    {
        public static string GetLabelOrDefault(this Unit unit)
        {
            return unit == null ? string.Empty : unit.Label;
        }
    }

    [Serializable]
    public abstract class TemperatureUnit : Unit
    {
        protected TemperatureUnit(string label, double gain, double offset)
            : base(label, UnitType.Temperature, UnitBase.Temperature, gain, offset, 2)
        {
        }

        public static TemperatureUnit Celsius
        {
            get { return TemperatureC.Instance; }
        }

        public static TemperatureUnit Fahrenheit
        {
            get { return TemperatureF.Instance; }
        }
    }
}
