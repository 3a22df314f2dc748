using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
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
                // Any serializable type can be written, but BinaryDeserialize reads back only the
                // types the binder allows, so a round trip of any other type fails on read.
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
            // Only an empty array means no object; a null array throws here.
            if (data.Length == 0)
            {
                return default(T);
            }
            using (var stream = new MemoryStream(data))
            {
                return (T)new BinaryFormatter { Binder = new EntityBinder() }.Deserialize(stream);
            }
        }

        /// <summary>
        /// Lets only the types that entities are made of be read: this assembly's, and plain values and lists of them.
        /// </summary>
        private sealed class EntityBinder : SerializationBinder
        {
            private static readonly Type[] ValueTypes = { typeof(string), typeof(DateTime), typeof(TimeSpan), typeof(decimal) };

            public override Type BindToType(string assemblyName, string typeName)
            {
                // With throwOnError true, an unknown type throws here rather than giving null.
                var type = Type.GetType(typeName + ", " + assemblyName, true);
                if (!IsEntityPart(type))
                {
                    throw new SerializationException("Not an entity type: " + typeName);
                }
                return type;
            }

            private static bool IsEntityPart(Type type)
            {
                if (type.IsGenericType)
                {
                    var definition = type.GetGenericTypeDefinition();
                    // Only List and Nullable qualify, and only when every type argument does:
                    // List<int?> passes, Dictionary<string, int> fails.
                    return (definition == typeof(List<>) || definition == typeof(Nullable<>)) && type.GetGenericArguments().All(IsEntityPart);
                }
                // DateTime, TimeSpan, decimal and string are not primitive, hence the list; an
                // enum passes only if it is declared in this assembly.
                return type.Assembly == typeof(EntityHelper).Assembly || type.IsPrimitive || ValueTypes.Contains(type);
            }
        }
    }
}
