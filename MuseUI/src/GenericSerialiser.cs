/*
 * Turns objects into XML text and back with DataContractSerializer, passing the data through an
 * in-memory stream in each direction.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Text;

namespace MuseUI
{
    public class GenericSerialiser
    {
        /// <summary>
        /// Serialize any object to an XML string
        /// </summary>
        public static string Serialize(object obj)
        {
            using (var memoryStream = new MemoryStream())
            using (var reader = new StreamReader(memoryStream))
            {
                var serializer = new DataContractSerializer(obj.GetType());
                serializer.WriteObject(memoryStream, obj);
                // Rewinding is required because after WriteObject the stream sits at its end, and
                // the reader would return an empty string.
                memoryStream.Position = 0;
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Deserialize an XML string into a typed object
        /// </summary>
        public static object Deserialize(string xml, Type toType)
        {
            using (Stream stream = new MemoryStream())
            {
                // The XML is encoded as UTF-8 bytes and the stream is rewound before reading. The
                // result comes back as object, so callers cast it to toType.
                byte[] data = System.Text.Encoding.UTF8.GetBytes(xml);
                stream.Write(data, 0, data.Length);
                stream.Position = 0;
                var deserializer = new DataContractSerializer(toType);
                return deserializer.ReadObject(stream);
            }
        }
    }
}
