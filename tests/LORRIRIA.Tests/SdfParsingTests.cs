/*
 * Checks the extension methods that turn raw legacy record bytes into text, dates, booleans and
 * shared unit objects, with each case asserted on a fixed byte array.
 */
using System;
using LORRIRIA.Security.Legacy;
using VelleNix.Units;
using Xunit;

namespace LORRIRIA.Tests
{
    public class SdfParsingTests
    {
        [Fact]
        public void LegacyRecordBytes_AreDecoded()
        {
            Assert.Equal("AB", new byte[] { 0x41, 0, 0x42, 0, 0, 0 }.ToUnicodeString());
            // The eight bytes hold the double 2.25 read as an OLE Automation date: 2 whole days
            // and a quarter day (6 hours) after 30 December 1899, midnight.
            Assert.Equal(new DateTime(1899, 12, 30, 6, 0, 0).AddDays(2), BitConverter.GetBytes(2.25).OADateToDateTime());
            Assert.True(new byte[] { 0xFF, 0xFF }.ToBoolean());
            Assert.False(new byte[] { 0, 0, 1 }.ToBoolean());
        }

        [Fact]
        public void LegacyUnitCodes_MapToTheSharedUnits()
        {
            // Unit codes map to the shared singleton instances, so Assert.Same checks identity; a
            // code with no mapping yields null rather than throwing.
            Assert.Same(TemperatureC.Instance, BitConverter.GetBytes(0x0111).ToUnit());
            Assert.Same(Millivolts.Instance, new byte[] { 0x61, 0x01, 0, 0 }.ToUnit());
            Assert.Null(BitConverter.GetBytes(0x7777).ToUnit());
        }
    }
}
