/*
 * Checks the PocketPC XML format by writing a file for a virtual logger and reading it back into a
 * dataset. This is done once with the data whole, and once with it split over two packets written
 * out of order. Each temporary file is deleted even when an assertion fails.
 */
using System;
using System.IO;
using System.Linq;
using LORRIRIA.Exporters;
using VelleNix;
using Xunit;

namespace LORRIRIA.Tests
{
    public class PocketPCXMLTests
    {
        private static readonly Device Logger = Device.CreateVirtualDevice(Device.DeviceModel.DTXRHT);

        private static byte[] Counts(params int[] counts)
        {
            // Each count becomes four bytes in the machine's byte order, concatenated.
            return counts.SelectMany(BitConverter.GetBytes).ToArray();
        }

        [Fact]
        public void WrittenFile_IsReadBackIntoADataset()
        {
            string path = Path.GetTempFileName();
            try
            {
                PocketPCXML.SerializeToXML(Logger.ModelInfo, Logger.Configuration, Counts(2150, 2200), path);
                Dataset dataset = PocketPCXML.DeserializeToDataset(path);
                // For this logger's configuration the counts read back as hundredths, so 2150
                // gives 21.5.
                Assert.Equal(new[] { 21.5, 22.0 }, dataset.Readings.Select(r => Math.Round(r.ChannelValues[0].Value, 2)));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void Packets_AreJoinedByPackNumber()
        {
            string path = Path.GetTempFileName();
            try
            {
                PocketPCXML.SerializeToXML(Logger.ModelInfo, Logger.Configuration, new byte[0], path);
                byte[] data = Counts(100, 200, 300);
                // Count 100 goes into packet 1 and counts 200 and 300 into packet 2, each written
                // as comma-separated decimal bytes with a trailing comma.
                string second = string.Join(",", data.Skip(4)) + ",", first = string.Join(",", data.Take(4)) + ",";
                // Packet 2 is inserted ahead of packet 1, and packet 1's empty data is filled in,
                // matched for both CRLF and LF line endings. The expected 1, 2, 3 shows the
                // packets are joined by PackNumber, not by their order in the file.
                string xml = File.ReadAllText(path).Replace("<Packets>", "<Packets><PackNumber>2</PackNumber><PackData>" + second + "</PackData></Packets><Packets>")
                    .Replace("<PackNumber>1</PackNumber>\r\n    <PackData />", "<PackNumber>1</PackNumber><PackData>" + first + "</PackData>")
                    .Replace("<PackNumber>1</PackNumber>\n    <PackData />", "<PackNumber>1</PackNumber><PackData>" + first + "</PackData>");
                File.WriteAllText(path, xml);
                Dataset dataset = PocketPCXML.DeserializeToDataset(path);
                Assert.Equal(new[] { 1.0, 2.0, 3.0 }, dataset.Readings.Select(r => Math.Round(r.ChannelValues[0].Value, 2)));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
