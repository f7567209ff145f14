/*
 * Holds print settings, a WPF PrintTicket and a page margin, and serializes them by hand. The four
 * margin sides are stored as doubles and the ticket as its XML stream bytes. The private
 * constructor reads the same keys back, building the Thickness in left, top, right, bottom order
 * and parsing the ticket from a MemoryStream over the stored bytes.
 */
using System;
using System.IO;
using System.Printing;
using System.Runtime.Serialization;
using System.Windows;

namespace LORRIRIA.Reports
{
    [Serializable]
    public class PrintOptions : ISerializable
    {
        public PrintOptions()
        {
            // The margin starts as a zero Thickness.
            PrintTicket = new PrintTicket();
        }

        private PrintOptions(SerializationInfo info, StreamingContext context)
        {
            Margin = new Thickness(info.GetDouble("MarginLeft"),
                                   info.GetDouble("MarginTop"),
                                   info.GetDouble("MarginRight"),
                                   info.GetDouble("MarginBottom"));

            PrintTicket = new PrintTicket(new MemoryStream((byte[])info.GetValue("ticket", typeof(byte[]))));
        }

        private PrintTicket _printTicket;
        public PrintTicket PrintTicket
        {
            get { return _printTicket; }
            set { _printTicket = value; }
        }

        private Thickness _margin;
        public Thickness Margin
        {
            get { return _margin; }
            set { _margin = value; }
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("MarginTop", Margin.Top);
            info.AddValue("MarginBottom", Margin.Bottom);
            info.AddValue("MarginLeft", Margin.Left);
            info.AddValue("MarginRight", Margin.Right);

            // ToArray copies the stream's whole contents into a new array.
            byte[] buffer = PrintTicket.GetXmlStream().ToArray();

            info.AddValue("ticket", buffer);
        }
    }
}
