/*
 * JSON serializer contract with stream, byte array and string forms. Unlike
 * ISingleFormatSerializer, it has a generic Serialize<T> and a string Deserialize<T>, and no
 * SupportedType.
 */
using System;
using System.IO;
using JetBrains.Annotations;

namespace TelnoVik.Billy.Core.Serialization.Json
{
    internal interface IJsonSerializer
    {
        void Serialize(Stream stream, object obj, Type objType);
        byte[] Serialize(object obj, Type objType);
        byte[] Serialize<T>(T obj);
        string Stringify(object obj, Type objType);

        T Deserialize<T>(Stream stream);
        object Deserialize(Stream stream, Type objType);
        object Deserialize(byte[] bytes, Type objType);
        T Deserialize<T>(byte[] bytes);
        T Deserialize<T>(string serializedObj);
    }
}
