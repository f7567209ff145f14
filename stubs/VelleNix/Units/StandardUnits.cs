// Stand-in for the device library: the standard units, one shared instance each, with the
// published conversion factors (pressures in pascals, water levels in metres, temperatures in °C).
using System;
using System.Collections.Generic;

namespace VelleNix.Units
{
    internal static class Factors
    {
        public const double Psi = 6894.757293168;
        public const double MmHg = 133.322387415;
        public const double InHg = 3386.389;
        public const double InH2O = 249.08891;
        public const double MH2O = 9806.65;

        /// <summary>Pressure in Pa at an altitude in metres in the standard atmosphere.</summary>
        public static double PressureAt(double metres)
        {
            return 101325 * Math.Pow(1 - 2.25577e-5 * metres, 5.25588);
        }

        public static double AltitudeAt(double pascals)
        {
            return (1 - Math.Pow(pascals / 101325, 1 / 5.25588)) / 2.25577e-5;
        }
    }

    [Serializable]
    public sealed class None : Unit
    {
        public static readonly None Instance = new None();
        private None() : base("", UnitType.None, UnitBase.None, 1, 0, 2) { }
    }

    [Serializable]
    public sealed class TemperatureC : TemperatureUnit
    {
        public static readonly TemperatureC Instance = new TemperatureC();
        private TemperatureC() : base("°C", 1, 0) { }
    }

    [Serializable]
    public sealed class TemperatureF : TemperatureUnit
    {
        public static readonly TemperatureF Instance = new TemperatureF();
        private TemperatureF() : base("°F", 5.0 / 9.0, -32 * 5.0 / 9.0) { }
    }

    [Serializable]
    public sealed class TemperatureK : TemperatureUnit
    {
        public static readonly TemperatureK Instance = new TemperatureK();
        private TemperatureK() : base("K", 1, -273.15) { }
    }

    [Serializable]
    public sealed class TemperatureR : TemperatureUnit
    {
        public static readonly TemperatureR Instance = new TemperatureR();
        private TemperatureR() : base("°R", 5.0 / 9.0, -491.67 * 5.0 / 9.0) { }
    }

    [Serializable]
    public sealed class DewPointDegreesC : Unit
    {
        public static readonly DewPointDegreesC Instance = new DewPointDegreesC();
        private DewPointDegreesC() : base("°C DP", UnitType.DewPoint, UnitBase.DewPoint, 1, 0, 2) { }
    }

    [Serializable]
    public sealed class DewPointDegreesF : Unit
    {
        public static readonly DewPointDegreesF Instance = new DewPointDegreesF();
        private DewPointDegreesF() : base("°F DP", UnitType.DewPoint, UnitBase.DewPoint, 5.0 / 9.0, -32 * 5.0 / 9.0, 2) { }
    }

    [Serializable]
    public sealed class DewPointDegreesK : Unit
    {
        public static readonly DewPointDegreesK Instance = new DewPointDegreesK();
        private DewPointDegreesK() : base("K DP", UnitType.DewPoint, UnitBase.DewPoint, 1, -273.15, 2) { }
    }

    [Serializable]
    public sealed class DewPointDegreesR : Unit
    {
        public static readonly DewPointDegreesR Instance = new DewPointDegreesR();
        private DewPointDegreesR() : base("°R DP", UnitType.DewPoint, UnitBase.DewPoint, 5.0 / 9.0, -491.67 * 5.0 / 9.0, 2) { }
    }

    [Serializable]
    public sealed class HumidityA : Unit
    {
        public static readonly HumidityA Instance = new HumidityA();
        private HumidityA() : base("g/m³", UnitType.Humidity, UnitBase.AbsoluteHumidity, 1, 0, 2) { }
    }

    [Serializable]
    public sealed class PascalsA : Unit
    {
        public static readonly PascalsA Instance = new PascalsA();
        private PascalsA() : base("Pa(a)", UnitType.BarometricPressure, UnitBase.AbsolutePressure, 1, 0, 0) { }
    }

    [Serializable]
    public sealed class KilopascalsA : Unit
    {
        public static readonly KilopascalsA Instance = new KilopascalsA();
        private KilopascalsA() : base("kPa(a)", UnitType.BarometricPressure, UnitBase.AbsolutePressure, 1e3, 0, 2) { }
    }

    [Serializable]
    public sealed class MegapascalsA : Unit
    {
        public static readonly MegapascalsA Instance = new MegapascalsA();
        private MegapascalsA() : base("MPa(a)", UnitType.BarometricPressure, UnitBase.AbsolutePressure, 1e6, 0, 5) { }
    }

    [Serializable]
    public sealed class PSIA : Unit
    {
        public static readonly PSIA Instance = new PSIA();
        private PSIA() : base("psia", UnitType.BarometricPressure, UnitBase.AbsolutePressure, Factors.Psi, 0, 3) { }
    }

    [Serializable]
    public sealed class BarA : Unit
    {
        public static readonly BarA Instance = new BarA();
        private BarA() : base("bar(a)", UnitType.BarometricPressure, UnitBase.AbsolutePressure, 1e5, 0, 4) { }
    }

    [Serializable]
    public sealed class MillibarA : Unit
    {
        public static readonly MillibarA Instance = new MillibarA();
        private MillibarA() : base("mbar(a)", UnitType.BarometricPressure, UnitBase.AbsolutePressure, 100, 0, 1) { }
    }

    [Serializable]
    public sealed class AtmospheresA : Unit
    {
        public static readonly AtmospheresA Instance = new AtmospheresA();
        private AtmospheresA() : base("atm(a)", UnitType.BarometricPressure, UnitBase.AbsolutePressure, 101325, 0, 4) { }
    }

    [Serializable]
    public sealed class TorrsA : Unit
    {
        public static readonly TorrsA Instance = new TorrsA();
        private TorrsA() : base("Torr(a)", UnitType.BarometricPressure, UnitBase.AbsolutePressure, 101325 / 760.0, 0, 1) { }
    }

    [Serializable]
    public sealed class MillimetersMercuryA : Unit
    {
        public static readonly MillimetersMercuryA Instance = new MillimetersMercuryA();
        private MillimetersMercuryA() : base("mmHg(a)", UnitType.BarometricPressure, UnitBase.AbsolutePressure, Factors.MmHg, 0, 1) { }
    }

    [Serializable]
    public sealed class InchesMercuryA : Unit
    {
        public static readonly InchesMercuryA Instance = new InchesMercuryA();
        private InchesMercuryA() : base("inHg(a)", UnitType.BarometricPressure, UnitBase.AbsolutePressure, Factors.InHg, 0, 2) { }
    }

    [Serializable]
    public sealed class InchesWaterA : Unit
    {
        public static readonly InchesWaterA Instance = new InchesWaterA();
        private InchesWaterA() : base("inH2O(a)", UnitType.BarometricPressure, UnitBase.AbsolutePressure, Factors.InH2O, 0, 1) { }
    }

    [Serializable]
    public sealed class MetersWaterA : Unit
    {
        public static readonly MetersWaterA Instance = new MetersWaterA();
        private MetersWaterA() : base("mH2O(a)", UnitType.BarometricPressure, UnitBase.AbsolutePressure, Factors.MH2O, 0, 3) { }
    }

    [Serializable]
    public sealed class PascalsG : Unit
    {
        public static readonly PascalsG Instance = new PascalsG();
        private PascalsG() : base("Pa(g)", UnitType.Pressure, UnitBase.GaugePressure, 1, 0, 0) { }
    }

    [Serializable]
    public sealed class KilopascalsG : Unit
    {
        public static readonly KilopascalsG Instance = new KilopascalsG();
        private KilopascalsG() : base("kPa(g)", UnitType.Pressure, UnitBase.GaugePressure, 1e3, 0, 2) { }
    }

    [Serializable]
    public sealed class MegapascalsG : Unit
    {
        public static readonly MegapascalsG Instance = new MegapascalsG();
        private MegapascalsG() : base("MPa(g)", UnitType.Pressure, UnitBase.GaugePressure, 1e6, 0, 5) { }
    }

    [Serializable]
    public sealed class PSIG : Unit
    {
        public static readonly PSIG Instance = new PSIG();
        private PSIG() : base("psig", UnitType.Pressure, UnitBase.GaugePressure, Factors.Psi, 0, 3) { }
    }

    [Serializable]
    public sealed class BarG : Unit
    {
        public static readonly BarG Instance = new BarG();
        private BarG() : base("bar(g)", UnitType.Pressure, UnitBase.GaugePressure, 1e5, 0, 4) { }
    }

    [Serializable]
    public sealed class MillibarG : Unit
    {
        public static readonly MillibarG Instance = new MillibarG();
        private MillibarG() : base("mbar(g)", UnitType.Pressure, UnitBase.GaugePressure, 100, 0, 1) { }
    }

    [Serializable]
    public sealed class AtmospheresG : Unit
    {
        public static readonly AtmospheresG Instance = new AtmospheresG();
        private AtmospheresG() : base("atm(g)", UnitType.Pressure, UnitBase.GaugePressure, 101325, 0, 4) { }
    }

    [Serializable]
    public sealed class TorrsG : Unit
    {
        public static readonly TorrsG Instance = new TorrsG();
        private TorrsG() : base("Torr(g)", UnitType.Pressure, UnitBase.GaugePressure, 101325 / 760.0, 0, 1) { }
    }

    [Serializable]
    public sealed class MillimetersMercuryG : Unit
    {
        public static readonly MillimetersMercuryG Instance = new MillimetersMercuryG();
        private MillimetersMercuryG() : base("mmHg(g)", UnitType.Pressure, UnitBase.GaugePressure, Factors.MmHg, 0, 1) { }
    }

    [Serializable]
    public sealed class InchesMercuryG : Unit
    {
        public static readonly InchesMercuryG Instance = new InchesMercuryG();
        private InchesMercuryG() : base("inHg(g)", UnitType.Pressure, UnitBase.GaugePressure, Factors.InHg, 0, 2) { }
    }

    [Serializable]
    public sealed class InchesWaterG : Unit
    {
        public static readonly InchesWaterG Instance = new InchesWaterG();
        private InchesWaterG() : base("inH2O(g)", UnitType.Pressure, UnitBase.GaugePressure, Factors.InH2O, 0, 1) { }
    }

    [Serializable]
    public sealed class MetersWaterG : Unit
    {
        public static readonly MetersWaterG Instance = new MetersWaterG();
        private MetersWaterG() : base("mH2O(g)", UnitType.Pressure, UnitBase.GaugePressure, Factors.MH2O, 0, 3) { }
    }

    [Serializable]
    public sealed class WaterMeters : Unit
    {
        public static readonly WaterMeters Instance = new WaterMeters();
        private WaterMeters() : base("m", UnitType.WaterLevel, UnitBase.WaterLevel, 1, 0, 3) { }
    }

    [Serializable]
    public sealed class WaterCentimeters : Unit
    {
        public static readonly WaterCentimeters Instance = new WaterCentimeters();
        private WaterCentimeters() : base("cm", UnitType.WaterLevel, UnitBase.WaterLevel, 0.01, 0, 2) { }
    }

    [Serializable]
    public sealed class WaterMillimeters : Unit
    {
        public static readonly WaterMillimeters Instance = new WaterMillimeters();
        private WaterMillimeters() : base("mm", UnitType.WaterLevel, UnitBase.WaterLevel, 0.001, 0, 1) { }
    }

    [Serializable]
    public sealed class WaterFeet : Unit
    {
        public static readonly WaterFeet Instance = new WaterFeet();
        private WaterFeet() : base("ft", UnitType.WaterLevel, UnitBase.WaterLevel, 0.3048, 0, 3) { }
    }

    [Serializable]
    public sealed class WaterInches : Unit
    {
        public static readonly WaterInches Instance = new WaterInches();
        private WaterInches() : base("in", UnitType.WaterLevel, UnitBase.WaterLevel, 0.0254, 0, 2) { }
    }

    [Serializable]
    public sealed class WaterMils : Unit
    {
        public static readonly WaterMils Instance = new WaterMils();
        private WaterMils() : base("mil", UnitType.WaterLevel, UnitBase.WaterLevel, 0.0000254, 0, 0) { }
    }

    [Serializable]
    public sealed class WaterPSI : Unit
    {
        public static readonly WaterPSI Instance = new WaterPSI();
        private WaterPSI() : base("psi H2O", UnitType.WaterLevel, UnitBase.WaterLevel, Factors.Psi / Factors.MH2O, 0, 3) { }
    }

    [Serializable]
    public sealed class Volts : Unit
    {
        public static readonly Volts Instance = new Volts();
        private Volts() : base("V", UnitType.Voltage, UnitBase.Voltage, 1, 0, 3) { }
    }

    [Serializable]
    public sealed class Millivolts : Unit
    {
        public static readonly Millivolts Instance = new Millivolts();
        private Millivolts() : base("mV", UnitType.Voltage, UnitBase.Voltage, 1e-3, 0, 1) { }
    }

    [Serializable]
    public sealed class Microvolts : Unit
    {
        public static readonly Microvolts Instance = new Microvolts();
        private Microvolts() : base("µV", UnitType.Voltage, UnitBase.Voltage, 1e-6, 0, 0) { }
    }

    [Serializable]
    public sealed class TCVolts : Unit
    {
        public static readonly TCVolts Instance = new TCVolts();
        private TCVolts() : base("V (TC)", UnitType.Voltage, UnitBase.Voltage, 1, 0, 3) { }
    }

    [Serializable]
    public sealed class TCMillivolts : Unit
    {
        public static readonly TCMillivolts Instance = new TCMillivolts();
        private TCMillivolts() : base("mV (TC)", UnitType.Voltage, UnitBase.Voltage, 1e-3, 0, 1) { }
    }

    [Serializable]
    public sealed class TCMicrovolts : Unit
    {
        public static readonly TCMicrovolts Instance = new TCMicrovolts();
        private TCMicrovolts() : base("µV (TC)", UnitType.Voltage, UnitBase.Voltage, 1e-6, 0, 0) { }
    }

    [Serializable]
    public sealed class pHVolts : Unit
    {
        public static readonly pHVolts Instance = new pHVolts();
        private pHVolts() : base("V (pH)", UnitType.Voltage, UnitBase.Voltage, 1, 0, 3) { }
    }

    [Serializable]
    public sealed class pHMillivolts : Unit
    {
        public static readonly pHMillivolts Instance = new pHMillivolts();
        private pHMillivolts() : base("mV (pH)", UnitType.Voltage, UnitBase.Voltage, 1e-3, 0, 1) { }
    }

    [Serializable]
    public sealed class Amperes : Unit
    {
        public static readonly Amperes Instance = new Amperes();
        private Amperes() : base("A", UnitType.Current, UnitBase.Current, 1, 0, 4) { }
    }

    [Serializable]
    public sealed class Milliamperes : Unit
    {
        public static readonly Milliamperes Instance = new Milliamperes();
        private Milliamperes() : base("mA", UnitType.Current, UnitBase.Current, 1e-3, 0, 2) { }
    }

    [Serializable]
    public sealed class Microamperes : Unit
    {
        public static readonly Microamperes Instance = new Microamperes();
        private Microamperes() : base("µA", UnitType.Current, UnitBase.Current, 1e-6, 0, 0) { }
    }

    [Serializable]
    public sealed class TempOhms : Unit
    {
        public static readonly TempOhms Instance = new TempOhms();
        private TempOhms() : base("Ω", UnitType.Resistance, UnitBase.Resistance, 1, 0, 2) { }
    }

    [Serializable]
    public sealed class Gravities : Unit
    {
        public static readonly Gravities Instance = new Gravities();
        private Gravities() : base("g", UnitType.Acceleration, UnitBase.Acceleration, 1, 0, 2) { }
    }

    [Serializable]
    public sealed class Microgravities : Unit
    {
        public static readonly Microgravities Instance = new Microgravities();
        private Microgravities() : base("µg", UnitType.Acceleration, UnitBase.Acceleration, 1e-6, 0, 0) { }
    }

    [Serializable]
    public sealed class pH : Unit
    {
        public static readonly pH Instance = new pH();
        private pH() : base("pH", UnitType.pH, UnitBase.pH, 1, 0, 2) { }
    }

    [Serializable]
    public sealed class Pulse : Unit
    {
        public static readonly Pulse Instance = new Pulse();
        private Pulse() : base("pulses", UnitType.Pulse, UnitBase.Pulse, 1, 0, 0) { }
    }

    [Serializable]
    public sealed class State : Unit
    {
        public static readonly State Instance = new State();
        private State() : base("state", UnitType.State, UnitBase.State, 1, 0, 0) { }
    }

    [Serializable]
    public sealed class Lethality : Unit
    {
        public static readonly Lethality Instance = new Lethality();
        private Lethality() : base("min", UnitType.Lethality, UnitBase.Lethality, 1, 0, 2) { }
    }

    [Serializable]
    public sealed class PasteurizationUnits : Unit
    {
        public static readonly PasteurizationUnits Instance = new PasteurizationUnits();
        private PasteurizationUnits() : base("PU", UnitType.Pasteurization, UnitBase.Pasteurization, 1, 0, 2) { }
    }

    [Serializable]
    public sealed class HumidityRH : Unit
    {
        public static readonly HumidityRH Instance = new HumidityRH();
        private HumidityRH() : base("%RH", UnitType.Humidity, UnitBase.RelativeHumidity, 1, 0, 1) { }

        public override IList<UnitType> ConversionTypes
        {
            get { return new List<UnitType> { UnitType.Humidity, UnitType.DewPoint }; }
        }

        /// <summary>Relative humidity at an air temperature as dew point or absolute humidity (Magnus formula).</summary>
        public override double Convert(double value, Unit to, double temperature, Unit temperatureUnit)
        {
            double t = temperatureUnit.Convert(temperature, TemperatureC.Instance);
            double exponent = 17.62 * t / (243.12 + t);
            if (to.Base == UnitBase.DewPoint)
            {
                double gamma = Math.Log(value / 100) + exponent;
                return DewPointDegreesC.Instance.Convert(243.12 * gamma / (17.62 - gamma), to);
            }
            if (to.Base == UnitBase.AbsoluteHumidity)
                return HumidityA.Instance.Convert(216.7 * 6.112 * Math.Exp(exponent) * value / 100 / (273.15 + t), to);
            return Convert(value, to);
        }
    }

    [Serializable]
    public sealed class AltitudeMeters : Unit
    {
        public static readonly AltitudeMeters Instance = new AltitudeMeters();
        private AltitudeMeters() : base("m", UnitType.Altitude, UnitBase.AbsolutePressure, 1, 0, 0) { }

        protected override double ToBase(double value)
        {
            return Factors.PressureAt(value);
        }

        protected override double FromBase(double value)
        {
            return Factors.AltitudeAt(value);
        }
    }

    [Serializable]
    public sealed class AltitudeFeet : Unit
    {
        public static readonly AltitudeFeet Instance = new AltitudeFeet();
        private AltitudeFeet() : base("ft", UnitType.Altitude, UnitBase.AbsolutePressure, 0.3048, 0, 0) { }

        protected override double ToBase(double value)
        {
            return Factors.PressureAt(value * 0.3048);
        }

        protected override double FromBase(double value)
        {
            return Factors.AltitudeAt(value) / 0.3048;
        }
    }
}
