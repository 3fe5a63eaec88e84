/*
 * Implements ISerializer2 by looking up the ISingleFormatSerializer registered for the requested
 * SerializationType and forwarding the call to it unchanged. The lookup map is built once from the
 * injected serializers, keyed by each one's SupportedType, and a format with no registered
 * serializer fails with SerializationException. The async variants do the format work
 * synchronously in memory, and only the stream I/O is asynchronous. SerializerExtensions adds
 * generic helpers that fill in objType from typeof(T), and one of them turns a string into UTF-8
 * bytes before dispatching.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Threading.Tasks;
using JetBrains.Annotations;
using TelnoVik.Billy.Core.Serialization.Extensions;

namespace TelnoVik.Billy.Core.Serialization
{
    class SerializerDispatcher : ISerializer2
    {
        private readonly Dictionary<SerializationType, ISingleFormatSerializer> serializersMap;

        public SerializerDispatcher(IEnumerable<ISingleFormatSerializer> typifiedSerializers)
        {
            // ToDictionary throws ArgumentException if two serializers report the same
            // SupportedType, so each format can be registered only once.
            serializersMap = typifiedSerializers.ToDictionary(x => x.SupportedType, y => y);
        }

        public void Serialize(Stream stream, SerializationType serializationType, object obj, Type objType)
        {
            GetSerializer(serializationType).Serialize(stream, obj, objType);
        }

        public Task SerializeAsync(Stream stream, SerializationType serializationType, object obj, Type objType)
        {
            // The whole payload is built as a byte array first; only the write to the stream is
            // returned as a task for the caller to await.
            var bytes = GetSerializer(serializationType).Serialize(obj, objType);
            return stream.WriteAsync(bytes, 0, bytes.Length);
        }

        public byte[] Serialize(SerializationType serializationType, object obj, Type objType)
        {
            return GetSerializer(serializationType).Serialize(obj, objType);
        }

        public string Stringify(SerializationType serializationType, object obj, Type objType)
        {
            return GetSerializer(serializationType).Stringify(obj, objType);
        }

        public T Deserialize<T>(SerializationType serializationType, Stream stream)
        {
            return GetSerializer(serializationType).Deserialize<T>(stream);
        }

        public async Task<T> DeserializeAsync<T>(SerializationType serializationType, Stream stream)
        {
            // The whole stream is buffered before deserializing, and ConfigureAwait(false) avoids
            // resuming on a captured synchronization context.
            var bytes = await stream.ReadToEndAsync().ConfigureAwait(false);
            return GetSerializer(serializationType).Deserialize<T>(bytes);
        }

        public T Deserialize<T>(SerializationType serializationType, byte[] bytes)
        {
            return GetSerializer(serializationType).Deserialize<T>(bytes);
        }

        public object Deserialize(SerializationType serializationType, byte[] bytes, Type objType)
        {
            return GetSerializer(serializationType).Deserialize(bytes, objType);
        }

        public object Deserialize(SerializationType serializationType, Stream stream, Type objType)
        {
            return GetSerializer(serializationType).Deserialize(stream, objType);
        }

        private ISingleFormatSerializer GetSerializer(SerializationType serializationType)
        {
            // An unknown format becomes a SerializationException naming the type, instead of the
            // dictionary's KeyNotFoundException.
            if (!serializersMap.ContainsKey(serializationType))
                throw new SerializationException($"Serialization of type {serializationType} is not supported.");
            return serializersMap[serializationType];
        }
    }

    internal static class SerializerExtensions
    {
        public static void Serialize<T>(this ISerializer2 serializer, Stream stream, SerializationType serializationType, T data)
        {
            // typeof(T) is the static type, so Serialize<Base>(..., derivedObject) passes Base as
            // objType to the format serializer.
            serializer.Serialize(stream, serializationType, data, typeof(T));
        }

        public static Task SerializeAsync<T>(this ISerializer2 serializer, Stream stream, SerializationType serializationType, T data)
        {
            return serializer.SerializeAsync(stream, serializationType, data, typeof(T));
        }

        public static byte[] Serialize<T>(this ISerializer2 serializer, SerializationType serializationType, T data)
        {
            return serializer.Serialize(serializationType, data, typeof(T));
        }

        public static string Stringify<T>(this ISerializer2 serializer, SerializationType serializationType, T data)
        {
            return serializer.Stringify(serializationType, data, typeof(T));
        }

        public static T Deserialize<T>([NotNull] this ISerializer2 serializer, SerializationType serializationType, [NotNull] string data)
        {
            // A null or empty string becomes a null byte array, not an empty one, so the chosen
            // format serializer decides how that fails. Every other string is encoded as UTF-8.
            return serializer.Deserialize<T>(serializationType, string.IsNullOrEmpty(data) ? null : Encoding.UTF8.GetBytes(data));
        }
    }
}
