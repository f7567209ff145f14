namespace LORRIRIA.FileFormat
{
    using System;
    using LORRIRIA.Reports;

    public partial class FileVersionException
    {
        public FileVersionException(Uri file, string message, MTFFHeader header) : base(file, message)
        {
            Header = header;
        }
    }

    public partial class MTFFCollectionReport
    {
        public MTFFCollectionReport(MTReportCollection collection) : base((System.Windows.Media.Imaging.BitmapImage)null)
        {
            Collection = collection;
        }

        public MTFFCollectionReport(MTReportCollection collection, MTFFHeader header) : base(header)
        {
            Collection = collection;
        }
    }

    public partial class MTFFReport
    {
        public MTFFReport(MTReport report) : base((System.Windows.Media.Imaging.BitmapImage)null)
        {
            Report = report;
        }

        /// <summary>
        /// The report read back from a file's serialized bins; it is no collection's member, so
        /// saving it to the database stores it there.
        /// </summary>
        public MTFFReport(ByteBinSerializerHelper bins, MTFFHeader header) : base(header)
        {
            Report = bins.FetchReportByKey(0);
            Report.IsInCollectionFile = false;
        }
    }
}
