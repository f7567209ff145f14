/*
 * Converts a value of type T to XML text and back. Each call builds a new XmlSerializer for T and
 * works through an in-memory string writer or reader.
 */
using System.IO;
using System.Xml.Serialization;

namespace LORRIRIA.Helper_Classes
{
    /// <summary>
    /// XML text to and from objects through XmlSerializer.
    /// </summary>
    public static class XMLSerializationHelpers
    {
        public static string Serialize<T>(T value)
        {
            using (var writer = new StringWriter())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, value);
                // The text is read while the writer is still open, before the using block disposes
                // it.
                return writer.ToString();
            }
        }

        public static T Deserialize<T>(string xml)
        {
            using (var reader = new StringReader(xml))
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }
    }
}
