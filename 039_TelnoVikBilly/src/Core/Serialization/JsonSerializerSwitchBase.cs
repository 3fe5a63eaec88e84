/*
 * Routes every JSON call, per target type, to one of two inner serializers: one built on
 * System.Text.Json and one built on Newtonsoft. The base class owns one instance of each and asks
 * the subclass hook ShouldUseStj about the target type, except that a null type goes straight to
 * Newtonsoft. AttributeAwareJsonSerializer decides by checking for UseSystemTextJsonAttribute and
 * keeps the answer per type in a concurrent dictionary. SystemTextJsonSerializer answers true for
 * every type it is asked about.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using TelnoVik.Billy.Core.Serialization.Extensions;
using TelnoVik.Billy.Core.Serialization.Json;

namespace TelnoVik.Billy.Core.Serialization
{
    abstract class JsonSerializerSwitchBase
    {
        protected abstract bool ShouldUseStj([DisallowNull] Type? objType);

        private IJsonSerializer GetCorrectSerializer(Type? objType)
        {
            // The null check runs before the hook, so ShouldUseStj never receives null from here.
            // For example, Serialize(obj, null) uses Newtonsoft even inside
            // SystemTextJsonSerializer.
            var jsonSerializer = objType != null && ShouldUseStj(objType) ? (IJsonSerializer)systemTextJsonSerializer : newtonSoftJsonSerializer;
            return jsonSerializer;
        }

        public void Serialize(Stream stream, object obj, Type objType)
        {
            GetCorrectSerializer(objType).Serialize(stream, obj, objType);
        }

        public byte[] Serialize(object obj, Type objType)
        {
            return GetCorrectSerializer(objType).Serialize(obj, objType);
        }

        public byte[] Serialize<T>(T obj)
        {
            // The generic overloads choose by the static type argument T, not by the runtime type
            // of the object.
            return GetCorrectSerializer(typeof(T)).Serialize(obj);
        }

        public string Stringify(object obj, Type objType)
        {
            return GetCorrectSerializer(objType).Stringify(obj, objType);
        }

        public T Deserialize<T>(Stream stream)
        {
            return GetCorrectSerializer(typeof(T)).Deserialize<T>(stream);
        }

        public T Deserialize<T>(byte[] bytes)
        {
            return GetCorrectSerializer(typeof(T)).Deserialize<T>(bytes);
        }

        public object Deserialize(byte[] bytes, Type objType)
        {
            return GetCorrectSerializer(objType).Deserialize(bytes, objType);
        }

        public object Deserialize(Stream stream, Type objType)
        {
            return GetCorrectSerializer(objType).Deserialize(stream, objType);
        }

        public T Deserialize<T>(string serializedObj)
        {
            return GetCorrectSerializer(typeof(T)).Deserialize<T>(serializedObj);
        }

        /// <summary>
        /// Both inner serializers are created once per switch instance and reused for all of its
        /// calls.
        /// </summary>
        private readonly NewtonsoftJsonSerializer newtonSoftJsonSerializer = new NewtonsoftJsonSerializer();
        private readonly Json.SystemTextJsonSerializer systemTextJsonSerializer = new Json.SystemTextJsonSerializer();
    }

    sealed class AttributeAwareJsonSerializer : JsonSerializerSwitchBase, ISingleFormatSerializer
    {
        public SerializationType SupportedType { get; } = SerializationType.Json;

        protected override bool ShouldUseStj(Type? objType)
        {
            // Looks for UseSystemTextJsonAttribute with withInherit set to true. The dictionary
            // keeps one answer per type, and when calls race, the first value stored wins.
            return cachedShouldUseSystemTextJsonForType.GetOrAdd(objType, objType.HasAttributeWithItsAssembly<UseSystemTextJsonAttribute>(withInherit: true));
        }

        private readonly ConcurrentDictionary<Type, bool> cachedShouldUseSystemTextJsonForType = new ConcurrentDictionary<Type, bool>();
    }

    sealed class SystemTextJsonSerializer : JsonSerializerSwitchBase, ISingleFormatSerializer
    {
        public SerializationType SupportedType { get; } = SerializationType.SystemTextJson;

        /// <summary>
        /// Returns true unconditionally, so a null objType is the only way a call reaches
        /// Newtonsoft here.
        /// </summary>
        protected override bool ShouldUseStj([AllowNull] Type? objType)
        {
            return true;
        }
    }
}
