using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Evritra.Briratec.Entity
{
    /// <summary>
    /// Turns entities into bytes and back.
    /// </summary>
    public static class EntityHelper
    {
        /// <summary>
        /// Serializes an object with the binary formatter.
        /// </summary>
        /// <typeparam name="T">The type of the object</typeparam>
        /// <param name="obj">The object, which must be serializable</param>
        /// <returns>The bytes of the object</returns>
        public static byte[] BinarySerialize<T>(T obj)
        {
            using (var stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, obj);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Deserializes an object written by BinarySerialize.
        /// </summary>
        /// <typeparam name="T">The type of the object</typeparam>
        /// <param name="data">The bytes; empty when no object was written</param>
        /// <returns>The object, or the default of T when there are no bytes</returns>
        public static T BinaryDeserialize<T>(byte[] data)
        {
            if (data.Length == 0)
            {
                return default(T);
            }
            using (var stream = new MemoryStream(data))
            {
                return (T)new BinaryFormatter().Deserialize(stream);
            }
        }
    }
}
