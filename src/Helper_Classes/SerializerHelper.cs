using System.IO;
using System.IO.Compression;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// Binary serialization of reports, view states and preferences. Objects can tell the two
    /// destinations apart by the streaming context: Persistence for the database, File for files.
    /// </summary>
    public static class SerializerHelper
    {
        public static byte[] SerializeToDB(object value)
        {
            return Serialize(value, StreamingContextStates.Persistence);
        }

        public static object DeserializeFromDB(byte[] data)
        {
            return Deserialize(data, StreamingContextStates.Persistence);
        }

        public static byte[] SerializeToFile(object value)
        {
            return Serialize(value, StreamingContextStates.File);
        }

        public static object DeserializeFromFile(byte[] data)
        {
            return Deserialize(data, StreamingContextStates.File);
        }

        /// <summary>
        /// Writes a preferences file, GZip-compressed when asked.
        /// </summary>
        public static void SerializePreferencesFile(string path, object value, bool compress)
        {
            using (Stream file = File.Create(path))
            using (Stream stream = compress ? new GZipStream(file, CompressionMode.Compress) : file)
                CreateFormatter(StreamingContextStates.File).Serialize(stream, value);
        }

        public static object DeserializePreferencesFile(string path, bool compressed)
        {
            using (Stream file = File.OpenRead(path))
            using (Stream stream = compressed ? new GZipStream(file, CompressionMode.Decompress) : file)
                return CreateFormatter(StreamingContextStates.File).Deserialize(stream);
        }

        /// <summary>
        /// Data written by other versions of the program's assemblies is read back through the
        /// version-tolerant binder.
        /// </summary>
        private static BinaryFormatter CreateFormatter(StreamingContextStates state)
        {
            return new BinaryFormatter { Context = new StreamingContext(state), Binder = new VersionTolerantSerializationBinder() };
        }

        private static byte[] Serialize(object value, StreamingContextStates state)
        {
            using (var stream = new MemoryStream())
            {
                CreateFormatter(state).Serialize(stream, value);
                return stream.ToArray();
            }
        }

        private static object Deserialize(byte[] data, StreamingContextStates state)
        {
            using (var stream = new MemoryStream(data))
                return CreateFormatter(state).Deserialize(stream);
        }
    }
}
