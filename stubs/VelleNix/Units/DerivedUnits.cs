// Stand-in for the device library: units built on another unit, a user's linear scaling of a
// sensor unit and the rate of change of a unit per Duration. Both serialize their definition.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace VelleNix.Units
{
    /// <summary>A user scaling of a sensor unit: value = source value * Gain + Offset.</summary>
    [Serializable]
    public class EngineeringUnit : Unit
    {
        public EngineeringUnit(string label, Unit sourceUnit, double gain, double offset)
            : base(label, sourceUnit.Type, sourceUnit.Base, 1, 0, sourceUnit.RoundDigits)
        {
            SourceUnit = sourceUnit;
            Gain = gain;
            Offset = offset;
        }

        protected EngineeringUnit(SerializationInfo info, StreamingContext context)
            : this(info.GetString("label"), (Unit)info.GetValue("source", typeof(Unit)), info.GetDouble("gain"), info.GetDouble("offset"))
        {
        }

        public Unit SourceUnit { get; }

        public double Gain { get; }

        public double Offset { get; }

        public override IEnumerable<Unit> EngineeringConversions
        {
            get { return new[] { this, SourceUnit }; }
        }

        protected override double ToBase(double value)
        {
            return SourceUnit.Convert((value - Offset) / Gain, GetUnitFromBase(Base) ?? SourceUnit);
        }

        protected override double FromBase(double value)
        {
            return (GetUnitFromBase(Base) ?? SourceUnit).Convert(value, SourceUnit) * Gain + Offset;
        }

        public override bool Equals(object obj)
        {
            EngineeringUnit other = obj as EngineeringUnit;
            return other != null && other.Label == Label && other.SourceUnit.Matches(SourceUnit) && other.Gain == Gain && other.Offset == Offset;
        }

        public override int GetHashCode()
        {
            return Label.GetHashCode() ^ Gain.GetHashCode() ^ Offset.GetHashCode();
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("label", Label);
            info.AddValue("source", SourceUnit);
            info.AddValue("gain", Gain);
            info.AddValue("offset", Offset);
        }
    }

    /// <summary>A unit computed from another unit.</summary>
    [Serializable]
    public abstract class DerivedUnit : Unit
    {
        protected DerivedUnit(string label, Unit sourceUnit)
            : base(label, sourceUnit.Type, sourceUnit.Base, 1, 0, sourceUnit.RoundDigits)
        {
            SourceUnit = sourceUnit;
        }

        public Unit SourceUnit { get; }
    }

    /// <summary>A length of time; the value is its number of seconds.</summary>
    public enum Duration
    {
        [Description("second")]
        Second = 1,
        [Description("minute")]
        Minute = 60,
        [Description("hour")]
        Hour = 3600,
        [Description("day")]
        Day = 86400
    }

    /// <summary>The change of a unit per period, such as °C/min.</summary>
    [Serializable]
    public class RateUnit : DerivedUnit
    {
        public RateUnit(Unit sourceUnit, Duration per)
            : base(sourceUnit.Label + "/" + PeriodLabel(per), sourceUnit)
        {
            Per = per;
        }

        public RateUnit(SerializationInfo info, StreamingContext context)
            : this((Unit)info.GetValue("source", typeof(Unit)), (Duration)info.GetInt32("per"))
        {
        }

        public Duration Per { get; }

        public TimeSpan Period
        {
            get { return TimeSpan.FromSeconds((int)Per); }
        }

        private static string PeriodLabel(Duration per)
        {
            switch (per)
            {
                case Duration.Second: return "s";
                case Duration.Minute: return "min";
                case Duration.Hour: return "h";
                default: return "d";
            }
        }

        /// <summary>Rates of one family convert by the source gain and the ratio of the periods.</summary>
        protected override double ToBase(double value)
        {
            return value * SourceUnit.GetRelativeGain(GetUnitFromBase(Base) ?? SourceUnit) / Period.TotalSeconds;
        }

        protected override double FromBase(double value)
        {
            return value * (GetUnitFromBase(Base) ?? SourceUnit).GetRelativeGain(SourceUnit) * Period.TotalSeconds;
        }

        public override bool Equals(object obj)
        {
            RateUnit other = obj as RateUnit;
            return other != null && other.SourceUnit.Matches(SourceUnit) && other.Per == Per;
        }

        public override int GetHashCode()
        {
            return SourceUnit.GetHashCode() ^ (int)Per;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("source", SourceUnit);
            info.AddValue("per", (int)Per);
        }
    }
}
