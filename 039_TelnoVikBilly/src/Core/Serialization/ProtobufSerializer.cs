/*
 * Adapts protobuf-net to ISingleFormatSerializer for SerializationType.Protobuf, and also holds
 * the lookup from SerializationType to MIME type. The byte-array and string entry points wrap data
 * in a MemoryStream and go through the stream methods, which are the ones that call protobuf-net
 * and turn its exceptions into logged SerializationExceptions. Only generic deserialization is
 * available, because both Type-based Deserialize overloads throw NotSupportedException. The MIME
 * lookup is built once from the MimeTypeAttribute on each enum value and is indexed by the value's
 * integer.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Microsoft.Extensions.Logging;
using ProtoBuf;
using TelnoVik.Billy.Core.Serialization.Extensions;

namespace TelnoVik.Billy.Core.Serialization
{
    class ProtobufSerializer : ISingleFormatSerializer
    {
        private readonly ILogger<ProtobufSerializer> logger;

        public ProtobufSerializer(ILogger<ProtobufSerializer> logger)
        {
            this.logger = logger;
        }

        public SerializationType SupportedType { get; } = SerializationType.Protobuf;

        public byte[] Serialize(object obj, Type objType)
        {
            using (var stream = new MemoryStream())
            {
                // ToArray copies only the bytes actually written, not the stream's unused buffer
                // capacity.
                Serialize(stream, obj, objType);
                return stream.ToArray();
            }
        }

        public string Stringify(object obj, Type objType)
        {
            // Produces the string by decoding the binary protobuf output as UTF-8.
            var bytes = Serialize(obj, objType);
            return Encoding.UTF8.GetString(bytes);
        }

        public void Serialize(Stream stream, object obj, Type objType)
        {
            try
            {
                // objType is not used here; only obj is handed to protobuf-net.
                ProtoBuf.Serializer.Serialize(stream, obj);
            }
            catch (Exception e)
            {
                logger.LogError(e, "Fail to serialize object of type {SerializeObjectType}", obj.GetType().Name);
                throw new SerializationException($"Fail to serialize object of type {obj.GetType().Name}", e);
            }
        }

        public T Deserialize<T>(Stream stream)
        {
            try
            {
                return ProtoBuf.Serializer.Deserialize<T>(stream);
            }
            catch (Exception e)
            {
                // The log entry and the exception name typeof(T), since no object exists yet.
                logger.LogError(e, "Fail to deserialize object of type {ObjectTypeName}", typeof(T).Name);
                throw new SerializationException($"Fail to deserialize object of type {typeof(T).Name}", e);
            }
        }

        public T Deserialize<T>(byte[] bytes)
        {
            // The MemoryStream reads the given array directly. A null array fails in the
            // MemoryStream constructor, outside Deserialize's try block, so it is neither logged
            // nor wrapped.
            using (var stream = new MemoryStream(bytes))
            {
                return Deserialize<T>(stream);
            }
        }

        public object Deserialize(byte[] bytes, Type objectType)
        {
            // Type-based deserialization is refused outright, so callers that pick Protobuf must
            // use the generic overloads.
            throw new NotSupportedException("Protobuf does not supported deserialization from abstact type.");
        }

        public object Deserialize(Stream stream, Type objType)
        {
            throw new NotSupportedException("Protobuf does not supported deserialization from abstact type.");
        }

        public T Deserialize<T>(string serializedObj)
        {
            // Encodes the string as UTF-8 and takes the same path as a byte-array input.
            byte[] bytes = Encoding.UTF8.GetBytes(serializedObj);

            return Deserialize<T>(bytes);
        }
    }

    static class SerializationTypeExtensions
    {
        public static string GetMimeType(this SerializationType serializationType)
        {
            // Looks up the array by the enum's integer value. This matches array positions only
            // when the SerializationType values run 0, 1, 2 and so on; for example, value 2 reads
            // mimeTypes[2], the third entry in GetValues order.
            return mimeTypes[(int)serializationType];
        }

        /// <summary>
        /// Computed once when the class is first used, taking the MimeTypeAttribute of every
        /// SerializationType value in the order GetValues returns them.
        /// </summary>
        private static readonly string[] mimeTypes =
            System.Enum.GetValues(typeof(SerializationType)).Cast<SerializationType>()
                .Select(x => x.FindAttribute<MimeTypeAttribute>().MimeType).ToArray();
    }
}
