/*
 * Wraps a GroBuf serializer behind ISingleFormatSerializer so it can be selected by
 * SerializationType.Grobuf. The stream and string entry points convert to or from byte arrays and
 * pass them to the byte-array Serialize and Deserialize methods, which are the ones that call
 * GroBuf. Every GroBuf exception is logged with a type name and rethrown as SerializationException
 * with the original as the inner exception, so callers only need to handle one failure type.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using GroBuf;
using Microsoft.Extensions.Logging;
using TelnoVik.Billy.Core.Serialization.Extensions;

namespace TelnoVik.Billy.Core.Serialization
{
    class GroBufSerializer : ISingleFormatSerializer
    {
        private readonly ILogger<GroBufSerializer> logger;
        private readonly GroBuf.ISerializer serializer;

        public GroBufSerializer(ILogger<GroBufSerializer> logger)
        {
            this.logger = logger;
            // Members are taken from properties by PropertiesExtractor, and WriteEmptyObjects is
            // the only GroBuf option set.
            serializer = new GroBuf.Serializer(new GroBuf.DataMembersExtracters.PropertiesExtractor(), null, GroBufOptions.WriteEmptyObjects);
        }

        public SerializationType SupportedType { get; } = SerializationType.Grobuf;

        public void Serialize(Stream stream, object obj, Type objType)
        {
            // Serializes the whole object into memory first, then writes the finished buffer to
            // the stream through the WriteBytes extension.
            stream.WriteBytes(Serialize(obj, objType));
        }

        public byte[] Serialize(object obj, Type objType)
        {
            try
            {
                // Uses the passed objType rather than obj's runtime type, so a value is written as
                // whatever type the caller declares.
                return serializer.Serialize(objType, obj);
            }
            catch (Exception e)
            {
                logger.LogError(e, "Fail to serialize object of type {SerializeObjectType}", obj.GetType().Name);
                throw new SerializationException($"Fail to serialize object of type {obj.GetType().Name}", e);
            }
        }

        public string Stringify(object obj, Type objType)
        {
            var bytes = Serialize(obj, objType);
            // Turns the binary GroBuf output into a string by decoding the bytes as UTF-8.
            return Encoding.UTF8.GetString(bytes);
        }

        public T Deserialize<T>(Stream stream)
        {
            // Reads the stream to its end through the ReadToEnd extension, calls the Type-based
            // byte overload, and casts the boxed result to T.
            var bytes = stream.ReadToEnd();
            return (T)Deserialize(bytes, typeof(T));
        }

        public object Deserialize(byte[] bytes, Type objectType)
        {
            try
            {
                return serializer.Deserialize(objectType, bytes);
            }
            catch (Exception e)
            {
                logger.LogError(e, "Fail to deserialize object of type {ObjectTypeName}", objectType.Name);
                throw new SerializationException($"Fail to deserialize object of type {objectType.Name}", e);
            }
        }

        public object Deserialize(Stream stream, Type objType)
        {
            var bytes = stream.ReadToEnd();
            return Deserialize(bytes, objType);
        }

        public T Deserialize<T>(byte[] bytes)
        {
            try
            {
                return serializer.Deserialize<T>(bytes);
            }
            catch (Exception e)
            {
                // This is the generic path, so unlike the other catch blocks the log message
                // carries no type name.
                logger.LogError(e, "Fail to deserialize object without setting type exactly.");
                throw new SerializationException("Fail to deserialize object without setting type exactly.", e);
            }
        }

        public byte[] Serialize<T>(T entity)
        {
            try
            {
                return serializer.Serialize(entity);
            }
            catch (Exception e)
            {
                logger.LogError(e, "Fail to serialize object of type {SerializeObjectType}", entity.GetType().Name);
                throw new SerializationException($"Fail to serialize object of type {entity.GetType().Name}", e);
            }
        }

        public T Deserialize<T>(string serializedObj)
        {
            // Encodes the string as UTF-8 and hands it to Deserialize<T>(byte[]), so a failure
            // surfaces as that method's SerializationException.
            var bytes = Encoding.UTF8.GetBytes(serializedObj);

            return Deserialize<T>(bytes);
        }
    }
}
