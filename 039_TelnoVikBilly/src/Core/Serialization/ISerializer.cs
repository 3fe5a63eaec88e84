/*
 * Serializer contracts and the formats they choose from. ISerializer2 takes a SerializationType on
 * every call. ISingleFormatSerializer instead reports one format through SupportedType and drops
 * that argument. Only ISerializer2 has async members.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using JetBrains.Annotations;

namespace TelnoVik.Billy.Core.Serialization
{
    internal interface ISerializer2
    {
        void Serialize(Stream stream, SerializationType serializationType, object obj, Type objType);
        Task SerializeAsync(Stream stream, SerializationType serializationType, object obj, Type objType);
        byte[] Serialize(SerializationType serializationType, object obj, Type objType);
        string Stringify(SerializationType serializationType, object obj, Type objType);

        T Deserialize<T>(SerializationType serializationType, Stream stream);

        /// <summary>
        /// Within ISerializer2, only this async deserializer is annotated as non-null.
        /// </summary>
        [NotNull]
        Task<T> DeserializeAsync<T>(SerializationType serializationType, Stream stream);

        T Deserialize<T>(SerializationType serializationType, byte[] bytes);
        object Deserialize(SerializationType serializationType, byte[] bytes, Type objType);
        object Deserialize(SerializationType serializationType, Stream stream, Type objType);
    }

    internal interface ISingleFormatSerializer
    {
        SerializationType SupportedType { get; }

        void Serialize(Stream stream, object obj, Type objType);
        byte[] Serialize(object obj, Type objType);
        string Stringify(object obj, Type objType);

        T Deserialize<T>(Stream stream);
        T Deserialize<T>(byte[] bytes);
        object Deserialize(byte[] bytes, Type objType);
        object Deserialize(Stream stream, Type objType);
    }

    /// <summary>
    /// Members have no explicit values, so Json is 0 and the default, and SystemTextJson is 4.
    /// Inserting or reordering members changes the numbers of every member after the change.
    /// </summary>
    internal enum SerializationType
    {
        /// <summary>
        /// Each member carries a MIME type string through MimeType.
        /// </summary>
        [MimeType("application/json")]
        Json,

        [MimeType("application/x-protobuf")]
        Protobuf,

        [MimeType("application/x-grobuf")]
        Grobuf,

        [MimeType("application/xml")]
        Xml,

        [MimeType("application/json-stj")]
        SystemTextJson,
    }
}
