/*
 * Stores a device's model info, configuration and data stream in an XML file and reads them back
 * as a dataset. Each byte array is written as comma-separated decimal numbers, together with its
 * length and an 8-bit sum check. The data stream goes into a single packet numbered 1.
 * DeserializeToDataset parses the strings back to bytes and builds a virtual device from the model
 * info and configuration. That device then translates the packet bytes, joined in PackNumber
 * order, into readings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

namespace LORRIRIA.Exporters
{
    /// <summary>
    /// Sets the root element name; the public fields map to child elements of the same name.
    /// </summary>
    [XmlRoot("VelleNix_PocketPC")]
    public class PocketPCXML
    {
        public string ModelInfoBytes = string.Empty; 
        public int ModelLength;
        public int ModelCheck;

        public string ConfigurationBytes = string.Empty; 
        public int ConfigLength;
        public int ConfigCheck;

        public int TotalDataLength;
        public int DataLengthPerPack;
        public int TotalPacks;
        /// <summary>
        /// Each packet is written as its own repeated Packets element rather than inside a wrapping
        /// array element.
        /// </summary>
        [XmlElement]
        public Packet[] Packets;

        public int DataStreamCheck;
        

        PocketPCXML() { }

        public static void SerializeToXML(byte[] aryReceivedModelInfo, byte[] aryReceivedConfiguration, byte[] aryDataStream, string FileName)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(PocketPCXML));
            PocketPCXML pocketpc = new PocketPCXML();

            string Temp = string.Empty;
            int TotalCheck = 0;
            // Every byte is appended as text plus a comma and added to a running sum, so {1, 2}
            // becomes "1,2," with a trailing comma.
            foreach (byte b in aryReceivedModelInfo)
            {
                Temp += b.ToString() + ",";
                TotalCheck += b;
            }
            pocketpc.ModelInfoBytes = Temp;
            // The check keeps the low 8 bits of the sum: bytes 200 and 100 give 300 & 0xFF = 44.
            pocketpc.ModelCheck = TotalCheck & 0xFF;
            pocketpc.ModelLength = aryReceivedModelInfo.Length;

            Temp = string.Empty;
            TotalCheck = 0;
            foreach (byte b in aryReceivedConfiguration)
            {
                Temp += b.ToString() + ",";
                TotalCheck += b;
            }
            pocketpc.ConfigurationBytes = Temp;
            pocketpc.ConfigCheck = TotalCheck & 0xFF;
            pocketpc.ConfigLength = aryReceivedConfiguration.Length;
                        
            TotalCheck = 0;
            Packet datastreamPacket = new Packet();
             // The data stream can be large, so it uses a StringBuilder sized for up to three
             // digits and a comma per byte.
             StringBuilder sbTemp = new StringBuilder(aryDataStream.Length * 4);
            foreach (byte b in aryDataStream)
            {
                sbTemp.Append(b.ToString() + ",");
                TotalCheck += b;
            }
            datastreamPacket.PackNumber = 1;
            datastreamPacket.PackData = sbTemp.ToString();
            datastreamPacket.PackDataCheck = TotalCheck & 0xFF;

            pocketpc.TotalDataLength = aryDataStream.Length;
            // Because one packet holds the whole stream, the per-pack and total lengths match, and
            // the stream check equals that packet's check.
            pocketpc.DataLengthPerPack = aryDataStream.Length;
            pocketpc.TotalPacks = 1;
            pocketpc.Packets = new Packet[] { datastreamPacket };

            pocketpc.DataStreamCheck = datastreamPacket.PackDataCheck;
            
           
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // An empty prefix and namespace keep the serializer from adding xsi and xsd
            // declarations to the root.
            ns.Add("", "");
                        
            // StreamWriter creates the file or overwrites an existing one.
            using (StreamWriter writer = new StreamWriter(FileName))
            {
                serializer.Serialize(writer, pocketpc, ns);
            }


        }

        
        public static PocketPCXML Deserialize(string filename)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(PocketPCXML));
            using (StreamReader reader = new StreamReader(filename))
            {
                return serializer.Deserialize(reader) as PocketPCXML;
            }
        }

        public static VelleNix.Dataset DeserializeToDataset(string filename)
        {

            PocketPCXML data = Deserialize(filename);

            byte[] modelInfo = stringToBytes(data.ModelInfoBytes);
            byte[] config = stringToBytes(data.ConfigurationBytes);

            VelleNix.Device device = VelleNix.Device.CreateVirtualDevice(modelInfo, config);
            // Packet data is joined in PackNumber order, whatever the order in the file.
            VelleNix.Dataset dataSet = device.TranslateDataToReading(data.Packets.OrderBy(p => p.PackNumber).SelectMany(p => stringToBytes(p.PackData)).ToArray(), false, null);

            // Rebuilds the dataset from the translated one's device, reading rate and readings
            // placed in a new list, with the flag set to false.
            dataSet = new VelleNix.Dataset(dataSet.Device, dataSet.ReadingRate, dataSet.Readings.ToList(), false);

            return dataSet;

        }

        static byte[] stringToBytes(string inStr)
        {
            string[] strArray = inStr.Split(',');
            List<byte> retVal = new List<byte>(strArray.Length);

            foreach (string s in strArray)
            {
                // Empty pieces, such as the one after the trailing comma, are skipped; any other
                // piece must parse as 0–255, or byte.Parse throws.
                if (!string.IsNullOrEmpty(s))
                {
                    retVal.Add(byte.Parse(s));
                }

            }

            return retVal.ToArray();
        }
    }
}
