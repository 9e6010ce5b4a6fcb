/*
 * Wraps BinaryFormatter so that an object graph can go to and from a byte array through a
 * MemoryStream, and adds a typed Deserialize.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace System.Runtime.Serialization.Formatters.Binary
{
    public static class BinaryFormatterExtension
    {
        #region Methods

        public static byte[] Serialize(this BinaryFormatter formatter, object graph)
        {
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, graph);
                // ToArray returns exactly the written length, not the stream's larger internal
                // buffer.
                return stream.ToArray();
            }
        }

        public static T Deserialize<T>(this BinaryFormatter formatter, byte[] bytes)
        {
            using (var stream = new MemoryStream(bytes))
            {
                return formatter.Deserialize<T>(stream);
            }
        }

        public static T Deserialize<T>(this BinaryFormatter formatter, Stream stream)
        {
            // The cast throws InvalidCastException when the stored object is not a T.
            return (T)formatter.Deserialize(stream);
        }

        #endregion
    }
}
