using System;
using System.Text;
using System.Windows.Media;
using VelleNix.Units;

namespace LORRIRIA.Security.Legacy
{
    /// <summary>
    /// Extension methods for helping to parse an SDF record's binary data.
    /// </summary>
    public static class SdfParsingExtensions
    {
        /// <summary>
        /// Defines the ColorCodes enum available within legacy options SDF records.
        /// </summary>
        private enum LegacyColorCode
        {
            /// <summary>
            /// Pulses
            /// </summary>
            Pulses = 0x0102,

            /// <summary>
            /// State
            /// </summary>
            State = 0x0103,

            /// <summary>
            /// Kelvin
            /// </summary>
            Kelvin = 0x0110,

            /// <summary>
            /// Degrees Celsius
            /// </summary>
            DegreesCelsius = 0x0111,

            /// <summary>
            /// Degrees Rankine
            /// </summary>
            DegreesRankine = 0x0112,

            /// <summary>
            /// Degrees Fahrenheit
            /// </summary>
            DegreesFahrenheit = 0x0113,

            /// <summary>
            /// Percent RH
            /// </summary>
            PercentRH = 0x0120,

            /// <summary>
            /// Concentration (g/m3)
            /// </summary>
            WaterVaporConcenration = 0x0130,

            /// <summary>
            /// Kelvin
            /// </summary>
            DewPointKelvin = 0x0140,

            /// <summary>
            /// Degrees Celsius
            /// </summary>
            DewPointDegreesCelsius = 0x0141,

            /// <summary>
            /// Degrees Rankine
            /// </summary>
            DewPointDegreesRankine = 0x0142,

            /// <summary>
            /// Degrees Fahrenheit
            /// </summary>
            DewPointDegreesFahrenheit = 0x0143,

            /// <summary>
            /// TCVolts
            /// </summary>
            TCVolts = 0x0150,

            /// <summary>
            /// TCMillivolts
            /// </summary>
            TCMillivolts = 0x0151,

            /// <summary>
            /// TCMicrovolts
            /// </summary>
            TCMicrovolts = 0x0152,

            /// <summary>
            /// Volts
            /// </summary>
            Volts = 0x0160,

            /// <summary>
            /// Millivolts
            /// </summary>
            Millivolts = 0x0161,

            /// <summary>
            /// Microvolts
            /// </summary>
            Microvolts = 0x0162,

            /// <summary>
            /// Amps
            /// </summary>
            Amps = 0x0170,

            /// <summary>
            /// Milliamps
            /// </summary>
            Milliamps = 0x0171,

            /// <summary>
            /// Microamps
            /// </summary>
            Microamps = 0x0172,

            /// <summary>
            /// PSIA
            /// </summary>
            PSIA = 0x0180,

            /// <summary>
            /// BarA
            /// </summary>
            BarA = 0x0181,

            /// <summary>
            /// MillibarA
            /// </summary>
            MillibarA = 0x0182,

            /// <summary>
            /// AtmospheresA
            /// </summary>
            AtmospheresA = 0x0183,

            /// <summary>
            /// TorrA
            /// </summary>
            TorrA = 0x0184,

            /// <summary>
            /// PascalsA
            /// </summary>
            PascalsA = 0x0185,

            /// <summary>
            /// KiloPascalsA
            /// </summary>
            KiloPascalsA = 0x0186,

            /// <summary>
            /// MegaPascalsA
            /// </summary>
            MegaPascalsA = 0x0187,

            /// <summary>
            /// MillimetersMercuryA
            /// </summary>
            MillimetersMercuryA = 0x0188,

            /// <summary>
            /// InchesMercuryA
            /// </summary>
            InchesMercuryA = 0x0189,

            /// <summary>
            /// InchesWaterA
            /// </summary>
            InchesWaterA = 0x018A,

            /// <summary>
            /// MetersWaterA
            /// </summary>
            MetersWaterA = 0x018B,

            /// <summary>
            /// AltitudeFeetA
            /// </summary>
            AltitudeFeetA = 0x018C,

            /// <summary>
            /// AltitudeMetersA
            /// </summary>
            AltitudeMetersA = 0x018D,

            /// <summary>
            /// PSIG
            /// </summary>
            PSIG = 0x0190,

            /// <summary>
            /// BarG
            /// </summary>
            BarG = 0x0191,

            /// <summary>
            /// MillibarG
            /// </summary>
            MillibarG = 0x0192,

            /// <summary>
            /// AtmospheresG
            /// </summary>
            AtmospheresG = 0x0193,

            /// <summary>
            /// TorrG
            /// </summary>
            TorrG = 0x0194,

            /// <summary>
            /// PascalsG
            /// </summary>
            PascalsG = 0x0195,

            /// <summary>
            /// KiloPascalsG
            /// </summary>
            KiloPascalsG = 0x0196,

            /// <summary>
            /// MegaPascalsG
            /// </summary>
            MegaPascalsG = 0x0197,

            /// <summary>
            /// MillimetersMercuryG
            /// </summary>
            MillimetersMercuryG = 0x0198,

            /// <summary>
            /// InchesMercuryG
            /// </summary>
            InchesMercuryG = 0x0199,

            /// <summary>
            /// InchesWaterG
            /// </summary>
            InchesWaterG = 0x019A,

            /// <summary>
            /// MetersWaterG
            /// </summary>
            MetersWaterG = 0x019B,

            /// <summary>
            /// WaterPSI
            /// </summary>
            WaterPSI = 0x01A0,

            /// <summary>
            /// WaterMils
            /// </summary>
            WaterMils = 0x01A1,

            /// <summary>
            /// WaterInches
            /// </summary>
            WaterInches = 0x01A2,

            /// <summary>
            /// WaterFeet
            /// </summary>
            WaterFeet = 0x01A3,

            /// <summary>
            /// WaterMillimeters
            /// </summary>
            WaterMillimeters = 0x01A4,

            /// <summary>
            /// WaterCentimeters
            /// </summary>
            WaterCentimeters = 0x01A5,

            /// <summary>
            /// WaterMeters
            /// </summary>
            WaterMeters = 0x01A6,

            /// <summary>
            /// ShockGravities
            /// </summary>
            ShockGravities = 0x01B0,

            /// <summary>
            /// ShockMicrogravities
            /// </summary>
            ShockMicrogravities = 0x1B1,

            /// <summary>
            /// TemperatureOhms
            /// </summary>
            TemperatureOhms = 0x1F0,
            
            /// <summary>
            /// pH
            /// </summary>
            pH = 0x00E0,

            /// <summary>
            /// pH Volts
            /// </summary>
            pHVolts = 0x00F0,

            /// <summary>
            /// pH Millivolts
            /// </summary>
            pHMilliVolts = 0x00F1,
        }

        /// <summary>
        /// Converts a byte array to a standard unicode string.
        /// </summary>
        /// <param name="bytes">The byte array to read from.</param>
        /// <returns>A string.</returns>
        public static String ToUnicodeString(this byte[] bytes)
        {
            // Encoding.Unicode is UTF-16 little-endian, two bytes per character. Trim removes NUL
            // padding at both ends only: bytes 41 00 42 00 00 00 give "AB", but a NUL between
            // characters stays. An empty array gives an empty string, and a leftover odd byte
            // decodes as U+FFFD.
            return Encoding.Unicode.GetString(bytes).Trim('\0');
        }

        /// <summary>
        /// Converts a byte array to a date time.
        /// </summary>
        /// <param name="bytes">The byte array to read from.</param>
        /// <returns>A DateTime.</returns>
        public static DateTime OADateToDateTime(this byte[] bytes)
        {
            // Reads the first eight bytes as a double in the machine's byte order and treats it as
            // an OLE Automation date. For non-negative values, the whole part counts days from the
            // base day and the fraction is the time of day, so 2.25 is two days after the base at
            // 06:00. Fewer than eight bytes, or a value outside the OLE date range, throws an
            // ArgumentException.
            return DateTime.FromOADate(BitConverter.ToDouble(bytes, 0));
        }

        /// <summary>
        /// Converts a byte array to a Color.
        /// </summary>
        /// <param name="bytes">The byte array to read from.</param>
        /// <returns>A Color.</returns>
        public static Color ToColor(this byte[] bytes)
        {
            // Only the first three bytes are read, in red, green, blue order, and anything after
            // them is ignored. Fewer than three bytes throws IndexOutOfRangeException.
            byte red = bytes[0];
            byte green = bytes[1];
            byte blue = bytes[2];

            // FromRgb always gives a fully opaque colour, with alpha 255.
            return Color.FromRgb(red, green, blue);
        }

        /// <summary>
        /// Converts a byte array to a boolean value.
        /// </summary>
        /// <param name="bytes">The byte array to read from.</param>
        /// <returns>A bool.</returns>
        public static Boolean ToBoolean(this byte[] bytes)
        {
            // Reads the first two bytes as a 16-bit value, and any nonzero value counts as true,
            // so 01 00 and FF FF both give true. Fewer than two bytes throws.
            return BitConverter.ToInt16(bytes, 0) != 0;
        }

        /// <summary>
        /// Reads the first four bytes as a code and returns the matching shared unit instance, or
        /// null for a code with no case. Fewer than four bytes throws an ArgumentException.
        /// </summary>
        public static Unit ToUnit(this byte[] bytes)
        {
            // Casting to the enum never fails, so an unknown code falls through the switch with
            // unit still null. For example, little-endian bytes 61 01 00 00 give 0x0161, which
            // maps to Millivolts.
            LegacyColorCode colorCode = (LegacyColorCode)BitConverter.ToInt32(bytes, 0);

            Unit unit = null;
            // The enum values must keep matching the codes stored in the files. Renaming a member
            // is harmless, but changing a value breaks the mapping.
            switch (colorCode)
            {
                // Each case hands out the unit's shared Instance, so every record with the same
                // code gets the same object.
                case LegacyColorCode.Pulses: unit = Pulse.Instance; break;
                case LegacyColorCode.State: unit = State.Instance; break;
                case LegacyColorCode.Kelvin: unit = TemperatureK.Instance; break;
                case LegacyColorCode.DegreesCelsius: unit = TemperatureC.Instance; break;
                case LegacyColorCode.DegreesRankine: unit = TemperatureR.Instance; break;
                case LegacyColorCode.DegreesFahrenheit: unit = TemperatureF.Instance; break;
                case LegacyColorCode.PercentRH: unit = HumidityRH.Instance; break;
                case LegacyColorCode.WaterVaporConcenration: unit = HumidityA.Instance; break;
                case LegacyColorCode.DewPointKelvin: unit = DewPointDegreesK.Instance; break;
                case LegacyColorCode.DewPointDegreesCelsius: unit = DewPointDegreesC.Instance; break;
                case LegacyColorCode.DewPointDegreesRankine: unit = DewPointDegreesR.Instance; break;
                case LegacyColorCode.DewPointDegreesFahrenheit: unit = DewPointDegreesF.Instance; break;
                case LegacyColorCode.TCVolts: unit = TCVolts.Instance; break;
                case LegacyColorCode.TCMillivolts: unit = TCMillivolts.Instance; break;
                case LegacyColorCode.TCMicrovolts: unit = TCMicrovolts.Instance; break;
                case LegacyColorCode.Volts: unit = Volts.Instance; break;
                case LegacyColorCode.Millivolts: unit = Millivolts.Instance; break;
                case LegacyColorCode.Microvolts: unit = Microvolts.Instance; break;
                case LegacyColorCode.Amps: unit = Amperes.Instance; break;
                case LegacyColorCode.Milliamps: unit = Milliamperes.Instance; break;
                case LegacyColorCode.Microamps: unit = Microamperes.Instance; break;
                case LegacyColorCode.PSIA: unit = PSIA.Instance; break;
                case LegacyColorCode.BarA: unit = BarA.Instance; break;
                case LegacyColorCode.MillibarA: unit = MillibarA.Instance; break;
                case LegacyColorCode.AtmospheresA: unit = AtmospheresA.Instance; break;
                case LegacyColorCode.TorrA: unit = TorrsA.Instance; break;
                case LegacyColorCode.PascalsA: unit = PascalsA.Instance; break;
                case LegacyColorCode.KiloPascalsA: unit = KilopascalsA.Instance; break;
                case LegacyColorCode.MegaPascalsA: unit = MegapascalsA.Instance; break;
                case LegacyColorCode.MillimetersMercuryA: unit = MillimetersMercuryA.Instance; break;
                case LegacyColorCode.InchesMercuryA: unit = InchesMercuryA.Instance; break;
                case LegacyColorCode.InchesWaterA: unit = InchesWaterA.Instance; break;
                case LegacyColorCode.MetersWaterA: unit = MetersWaterA.Instance; break;
                case LegacyColorCode.AltitudeFeetA: unit = AltitudeFeet.Instance; break;
                case LegacyColorCode.AltitudeMetersA: unit = AltitudeMeters.Instance; break;
                case LegacyColorCode.PSIG: unit = PSIG.Instance; break;
                case LegacyColorCode.BarG: unit = BarG.Instance; break;
                case LegacyColorCode.MillibarG: unit = MillibarG.Instance; break;
                case LegacyColorCode.AtmospheresG: unit = AtmospheresG.Instance; break;
                case LegacyColorCode.TorrG: unit = TorrsG.Instance; break;
                case LegacyColorCode.PascalsG: unit = PascalsG.Instance; break;
                case LegacyColorCode.KiloPascalsG: unit = KilopascalsG.Instance; break;
                case LegacyColorCode.MegaPascalsG: unit = MegapascalsG.Instance; break;
                case LegacyColorCode.MillimetersMercuryG: unit = MillimetersMercuryG.Instance; break;
                case LegacyColorCode.InchesMercuryG: unit = InchesMercuryG.Instance; break;
                case LegacyColorCode.InchesWaterG: unit = InchesWaterG.Instance; break;
                case LegacyColorCode.MetersWaterG: unit = MetersWaterG.Instance; break;
                case LegacyColorCode.WaterPSI: unit = WaterPSI.Instance; break;
                case LegacyColorCode.WaterMils: unit = WaterMils.Instance; break;
                case LegacyColorCode.WaterInches: unit = WaterInches.Instance; break;
                case LegacyColorCode.WaterFeet: unit = WaterFeet.Instance; break;
                case LegacyColorCode.WaterMillimeters: unit = WaterMillimeters.Instance; break;
                case LegacyColorCode.WaterCentimeters: unit = WaterCentimeters.Instance; break;
                case LegacyColorCode.WaterMeters: unit = WaterMeters.Instance; break;
                case LegacyColorCode.ShockGravities: unit = Gravities.Instance; break;
                case LegacyColorCode.ShockMicrogravities: unit = Microgravities.Instance; break;
                case LegacyColorCode.TemperatureOhms: unit = TempOhms.Instance; break;
                case LegacyColorCode.pH: unit = VelleNix.Units.pH.Instance; break;
                case LegacyColorCode.pHVolts: unit = VelleNix.Units.pHVolts.Instance; break;
                case LegacyColorCode.pHMilliVolts: unit = VelleNix.Units.pHMillivolts.Instance; break;
            }

            // Null here means the code had no case above, so callers must handle it.
            return unit;
        }
    }
}
