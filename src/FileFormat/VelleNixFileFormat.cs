/*
 * Reads and writes report files laid out as a nine-byte signature followed by three
 * length-prefixed blocks: a PNG preview, a file header and the serialized report. Save writes the
 * signature, preview and header itself, then asks the subclass, through GetReportBytes, for the
 * report block including its length prefix. Load walks the blocks in the same order, checks each
 * length against the file size, rejects newer file versions and picks the subclass from the type
 * of the deserialized report. MTFFHeader holds version and platform details in a fixed-offset byte
 * layout.
 */
namespace LORRIRIA.FileFormat
{
    using System.IO;
    using System.Linq;
    using System.Collections.Generic;
    using LORRIRIA.Properties;
    using System;
    using LORRIRIA.Helper_Classes;
    using LORRIRIA.Reports;

    public class FileAssociation
    {
        /// <summary>
        /// Compares the upper-cased extension with Extension, so the check ignores case:
        /// "report.mtff" and "REPORT.MTFF" both return true.
        /// </summary>
        public static bool IsMTFF(string filePath)
        {
            return Path.GetExtension(filePath).ToUpper().Equals(VelleNixFileFormat.Extension);
        }

        public static bool IsMTFF(FileInfo filePath)
        {
            return IsMTFF(filePath.FullName);
        }
    }

    public partial class FileVersionException : FileFormatException
    {
        /// <summary>
        /// Header of the file whose version was rejected; ValidateHeader passes it when throwing,
        /// so callers can see which versions the file asked for.
        /// </summary>
        public MTFFHeader Header { get; private set; }
    }

    public abstract class VelleNixFileFormat
    {
        /// <summary>
        /// Nine-byte signature that every file starts with; Load refuses any file whose first nine
        /// bytes differ, and all block offsets in Load are counted from its length.
        /// </summary>
        static readonly byte[] MTFF_HEADER = new byte[] {(byte) 'B', (byte) 'C', (byte) 'H', (byte) 'H', (byte) 'F', (byte) 'S', (byte) 'W', 0x31, 0x31};

        public MTFFHeader Header { get; private set; }

        /// <summary>
        /// Kept in upper case because IsMTFF compares it against an upper-cased extension.
        /// </summary>
        public static string Extension
        {
            get { return ".MTFF"; }
        }
        /// <summary>
        /// Dialog filter in "description|pattern" form, with the description taken from the
        /// localized resources.
        /// </summary>
        public static string Filter
        {
            get { return Resources.ReportFilesFileType + " (*.MTFF)|*.MTFF"; }
        }

        /// <summary>
        /// Image saved as the preview block; only the public constructor sets it, so a file built
        /// from a loaded header is saved with a zero-length preview.
        /// </summary>
        private System.Windows.Media.Imaging.BitmapImage _preview;

        /// <summary>
        /// Must return the whole report block, including its own four-byte length prefix, because
        /// Save appends these bytes as they are and Load reads that prefix.
        /// </summary>
        protected abstract IEnumerable<byte> GetReportBytes();

        /// <summary>
        /// Starts a file about to be saved, with a header describing the current program and
        /// machine.
        /// </summary>
        public VelleNixFileFormat(System.Windows.Media.Imaging.BitmapImage preview)
        {
            Header = new MTFFHeader();
            _preview = preview;
        }

        /// <summary>
        /// A file read back, with the header it was saved with.
        /// </summary>
        protected VelleNixFileFormat(MTFFHeader header)
        {
            Header = header;
        }

        /// <summary>
        /// Reads a four-byte length at offset and returns that many bytes after it, throwing
        /// FileFormatException if the block would run past the end of the file.
        /// </summary>
        public static byte[] GetHeaderBytes(byte[] fileBytes, int offset, string fileName)
        {
            int length = BitConverter.ToInt32(fileBytes, offset);
            if (length + offset + 4 > fileBytes.Length)
                throw new System.IO.FileFormatException(new Uri(fileName), ExceptionsRes.UnrecognizedFileFormat);

            byte[] headerBytes = new byte[length];
            Array.Copy(fileBytes, offset + 4, headerBytes, 0, length);
            return headerBytes;
        }

        public static MTFFHeader GetHeader(byte[] fileBytes)
        {
            return MTFFHeader.GetHeader(fileBytes);
        }

        /// <summary>
        /// Accepts files with the same or an older version and rejects newer ones: with this build
        /// at 1.0, a 1.1 or 2.0 file throws, while 0.9 or 1.0 loads.
        /// </summary>
        public static void ValidateHeader(MTFFHeader header, string fileName)
        {
            if (header.FileVersionMajor   > MTFFHeader.FILE_VERSION_MAJOR
                || (header.FileVersionMajor == MTFFHeader.FILE_VERSION_MAJOR
                    && header.FileVersionMinor > MTFFHeader.FILE_VERSION_MINOR))
            {
                throw new FileVersionException(new Uri(fileName), ExceptionsRes.FileNotCompatible, header);
            }
        }

        public static byte[] GetPreview(byte[] fileBytes, int headerOffset, string fileName)
        {
            int length = BitConverter.ToInt32(fileBytes, headerOffset);
            if (length + headerOffset + 4 > fileBytes.Length)
                throw new System.IO.FileFormatException(new Uri(fileName), ExceptionsRes.UnrecognizedFileFormat);
            byte[] preview = new byte[length];
            Array.Copy(fileBytes, headerOffset + 4, preview, 0, length);
            return preview;
        }

        /// <summary>
        /// Reads the report block's length prefix and makes sure the block fits in the file before
        /// Load copies it.
        /// </summary>
        private static int GetReportLength(byte[] fileBytes, int offset, string fileName)
        {
            int length = BitConverter.ToInt32(fileBytes, offset);
            if (length + offset + 4 > fileBytes.Length)
                throw new System.IO.FileFormatException(new Uri(fileName), ExceptionsRes.UnrecognizedFileFormat);
            return length;
        }

        public static VelleNixFileFormat Load(string FileName)
        {
            // The name is unescaped only for reading from disk; the escaped form is kept for the
            // Uri in exceptions and for the saved-location fields.
            byte[] bytes = System.IO.File.ReadAllBytes(Uri.UnescapeDataString(FileName));
            if (!TestHeaderBytes(bytes))
                throw new System.IO.FileFormatException(new Uri(FileName), ExceptionsRes.UnrecognizedFileFormat);

            // Preview length sits right after the signature at offset 9 and its data at 13; with a
            // 100-byte preview the header length prefix is read at 9 + 100 + 4 = 113.
            byte[] previewBytes = GetPreview(bytes, MTFF_HEADER.Length, FileName);
            byte[] headerBytes = GetHeaderBytes(bytes, MTFF_HEADER.Length + previewBytes.Length + 4, FileName); 
            MTFFHeader header = GetHeader(headerBytes);
            ValidateHeader(header, FileName);
            // Report length prefix follows the signature, the preview and header data, and their
            // two four-byte prefixes.
            int length = GetReportLength(bytes, MTFF_HEADER.Length + previewBytes.Length + headerBytes.Length + 4 + 4, FileName);
            byte[] reportBytes = new byte[length];
            // One more four bytes skips the report's own length prefix to reach its data.
            Array.Copy(bytes, headerBytes.Length + previewBytes.Length + MTFF_HEADER.Length + 4 + 4 + 4, reportBytes, 0, length);
            object report = SerializerHelper.DeserializeFromFile(reportBytes);

            // The concrete file type is chosen by the runtime type of the deserialized report;
            // anything else is treated as an unrecognized format.
            if (report is MTReportCollection)
            {
                // Keeps the path the collection came from so it is known when the collection is
                // saved again.
                return new MTFFCollectionReport(report as MTReportCollection, header) { Collection = { OldFileName = FileName } };
            }
            else if (report is ByteBinSerializerHelper)
            {
                // Marks the loaded report as already saved to this file, so it starts out
                // unmodified.
                return new MTFFReport(report as ByteBinSerializerHelper, header) { Report = { LastSaveLocation = FileName, Saved = true, LastSaveDestination = SaveDestination.File } };
            }
            throw new System.IO.FileFormatException(ExceptionsRes.UnrecognizedFileFormat);
        }

        private static bool TestHeaderBytes(byte[] fileBytes)
        {
            return fileBytes.Take(MTFF_HEADER.Length).SequenceEqual(MTFF_HEADER);
        }

        /// <summary>
        /// Writes blocks in the order Load reads them; the length prefixes use BitConverter on both
        /// sides, so the byte order matches on the same platform.
        /// </summary>
        public void Save(string FileName)
        {
            // The header block is required; without it Load could not find the report block.
            if (Header == null)
                throw new ArgumentException(ExceptionsRes.HeaderCannotBeNull);

            List<byte> totalBytes = new List<byte>();
            totalBytes.AddRange(MTFF_HEADER);
            byte[] previewBytes = new byte[0];
            // Without a preview image a length of zero is written and the preview block is empty.
            if (_preview != null)
            {
                var encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
                encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(_preview));
                using (var stream = new MemoryStream())
                {
                    encoder.Save(stream);
                    previewBytes = stream.ToArray();
                }
            }
            totalBytes.AddRange(BitConverter.GetBytes(previewBytes.Length));
            totalBytes.AddRange(previewBytes);

            byte[] headerBytes = Header.Serialise();
            totalBytes.AddRange(BitConverter.GetBytes(headerBytes.Length));
            totalBytes.AddRange(headerBytes);

            // The subclass supplies the report block together with its length prefix.
            totalBytes.AddRange(GetReportBytes());

            System.IO.File.WriteAllBytes(FileName, totalBytes.ToArray());
        }
    }

    public partial class MTFFCollectionReport : VelleNixFileFormat
    {
        public MTReportCollection Collection { get; private set; }

        /// <summary>
        /// Serializes the collection and prefixes it with its four-byte length, as Load's
        /// report-length read expects.
        /// </summary>
        protected override IEnumerable<byte> GetReportBytes()
        {
            byte[] reportBytes = SerializerHelper.SerializeToFile(this.Collection);
            List<byte> totalBytes = new List<byte>();

            totalBytes.AddRange(BitConverter.GetBytes(reportBytes.Length));
            totalBytes.AddRange(reportBytes);

            return totalBytes;
        }
    }

    [Serializable]
    public class MTFFHeader
    {
        /// <summary>
        /// Marker written as the first four bytes of a header so GetHeader can tell the fixed
        /// layout from a header saved as one serialized object.
        /// </summary>
        public const int HEADER_SERIALIZATION_MANUAL = 0xACE348;
        public const int FILE_VERSION_MAJOR = 1;
        public const int FILE_VERSION_MINOR = 0;
        public const int HEADER_VERSION = 1;
        /// <summary>
        /// A header describing this program and machine, for a file about to be saved.
        /// </summary>
        public MTFFHeader()
        {
            FileVersionMajor = FILE_VERSION_MAJOR;
            FileVersionMinor = FILE_VERSION_MINOR;
            HeaderVersion = HEADER_VERSION;
            AppVersion = typeof(MTFFHeader).Assembly.GetName().Version;
            MTVersion = typeof(MTCommon.NotifyPropertyChangedBase).Assembly.GetName().Version;
            CLRVersion = Environment.Version;
            OSVersion = Environment.OSVersion;
            Is64BitOS = Environment.Is64BitOperatingSystem;
            Is64BitProcess = Environment.Is64BitProcess;
        }

        public int FileVersionMajor { get; private set; } 
        public int FileVersionMinor { get; private set; }
        public int HeaderVersion { get; private set; }
        public Version AppVersion { get; private set; }
        public Version MTVersion { get; private set; }
        public Version CLRVersion { get; private set; }
        public OperatingSystem OSVersion { get; private set; }
        public int EECount { get; private set; }
        public bool Is64BitOS { get; private set; }
        public bool Is64BitProcess { get; private set; }

        /// <summary>
        /// Layout by offset: marker 0, major 4, minor 8, header version 12, three versions of 16
        /// bytes each at 16, 32 and 48, EECount 64, OS and process flags 68 and 69, then the
        /// serialized OS version from 70 to the end.
        /// </summary>
        public byte[] Serialise()
        {
            List<byte> bytes = new List<byte>();
            bytes.AddRange(BitConverter.GetBytes(HEADER_SERIALIZATION_MANUAL));//Manual Header Serialization
            bytes.AddRange(BitConverter.GetBytes(this.FileVersionMajor));//Major File Version
            bytes.AddRange(BitConverter.GetBytes(this.FileVersionMinor));//Minor File Version
            bytes.AddRange(BitConverter.GetBytes(this.HeaderVersion));//Header Version
            bytes.AddRange(VersionToBytes(this.AppVersion));//Full App Version
            bytes.AddRange(VersionToBytes(this.MTVersion));//Full MT Version
            bytes.AddRange(VersionToBytes(this.CLRVersion));//Full CLR Version
            bytes.AddRange(BitConverter.GetBytes(this.EECount));
            bytes.Add(this.Is64BitOS ? (byte)1 : (byte)0);//Is 64 bit OS
            bytes.Add(this.Is64BitProcess ? (byte)1 : (byte)0);//Is 64 bit process
            // Placed last because its serialized length varies; GetHeader reads it from offset 70
            // through the end of the block.
            bytes.AddRange(SerializerHelper.SerializeToFile(this.OSVersion));//OS Version Obj
           
            return bytes.ToArray();
        }

        /// <summary>
        /// Bytes starting with the marker are read at the fixed offsets written by Serialise; any
        /// other bytes are deserialized as a whole MTFFHeader object.
        /// </summary>
        public static MTFFHeader GetHeader(byte[] headerBytes)
        {
            //Manual Header Serialization
            if(BitConverter.ToInt32(headerBytes, 0) == HEADER_SERIALIZATION_MANUAL)
            {
                // The constructor fills in current-machine values, and every one of them is then
                // overwritten from the stored bytes.
                MTFFHeader header = new MTFFHeader();

                header.FileVersionMajor = BitConverter.ToInt32(headerBytes, 4);
                header.FileVersionMinor = BitConverter.ToInt32(headerBytes, 8);
                header.HeaderVersion = BitConverter.ToInt32(headerBytes, 12);
                header.AppVersion = VersionFromBytes(headerBytes, 16);
                header.MTVersion = VersionFromBytes(headerBytes, 32);
                header.CLRVersion = VersionFromBytes(headerBytes, 48);
                header.EECount = BitConverter.ToInt32(headerBytes, 64);
                header.Is64BitOS = headerBytes[68] == 1;
                header.Is64BitProcess = headerBytes[69] == 1;
                header.OSVersion = (OperatingSystem)SerializerHelper.DeserializeFromFile(headerBytes.Skip(70).ToArray());

                return header;
            }
            // Fallback for header bytes that do not begin with the manual marker; MTFFHeader is
            // marked Serializable for this path.
            return (MTFFHeader)SerializerHelper.DeserializeFromFile(headerBytes);
        }

        /// <summary>
        /// Writes the four version components as four-byte integers, 16 bytes in all, which is why
        /// the versions in the header sit 16 bytes apart.
        /// </summary>
        public static byte[] VersionToBytes(Version v)
        {
            List<byte> bytes = new List<byte>();
            bytes.AddRange(BitConverter.GetBytes(v.Major));
            bytes.AddRange(BitConverter.GetBytes(v.Minor));
            bytes.AddRange(BitConverter.GetBytes(v.Build));
            bytes.AddRange(BitConverter.GetBytes(v.Revision));
            return bytes.ToArray();
        }

        public static Version VersionFromBytes(byte[] bytes, int offset)
        {
            int majorVersion = BitConverter.ToInt32(bytes, offset);
            int minorVersion = BitConverter.ToInt32(bytes, offset + 4);
            int buildVersion = BitConverter.ToInt32(bytes, offset + 8);
            int revisionVersion = BitConverter.ToInt32(bytes, offset + 12);
            return new Version(majorVersion, minorVersion, buildVersion, revisionVersion);
        }
    }

    public partial class MTFFReport : VelleNixFileFormat
    {
        public LORRIRIA.Reports.MTReport Report { get; private set; }

        /// <summary>
        /// Wraps the report, as IReportModifications, in a ByteBinSerializerHelper; Load recognizes
        /// that wrapper type and rebuilds an MTFFReport from it.
        /// </summary>
        protected override IEnumerable<byte> GetReportBytes()
        {
            // Wrap the Report object in an IReportModifications 
            ByteBinSerializerHelper iReport = new ByteBinSerializerHelper();
            iReport.StoreObject((IReportModifications)this.Report);

            byte[] reportBytes = SerializerHelper.SerializeToFile(iReport);
            List<byte> totalBytes = new List<byte>();

            // Length prefix read by Load before the report data.
            totalBytes.AddRange(BitConverter.GetBytes(reportBytes.Length));
            totalBytes.AddRange(reportBytes);

            return totalBytes;
        }
    }
}
