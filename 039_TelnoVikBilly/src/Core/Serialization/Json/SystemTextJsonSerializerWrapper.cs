/*
 * Sets up System.Text.Json and adapts it to IJsonSerializer. JsonDefaults holds shared options
 * that read numbers written as strings and use a resolver modifier, run on each object contract,
 * to take JSON names from DataMember attributes on DataContract types. SystemTextJsonSerializer
 * copies those options for each instance and adds the converters marked with
 * SerializationFlagAttribute. It sends the byte, string and generic overloads through two stream
 * methods, which rethrow failures as SerializationException.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

using TelnoVik.Billy.Core.Serialization.Extensions;
using DataMemberAttribute = System.Runtime.Serialization.DataMemberAttribute;

namespace TelnoVik.Billy.Core.Serialization.Json
{
    internal static class JsonDefaults
    {
        /// <summary>
        /// Each JSON property is matched to a public instance property by its current name, so the
        /// lookup works only while that name still equals the CLR property name.
        /// </summary>
        private static void EnrichFromDataContract(JsonTypeInfo jsonTypeInfo)
        {
            var dataContractAttribute = jsonTypeInfo.Type.GetCustomAttribute<DataContractAttribute>();
            var propertyInfos = jsonTypeInfo.Type.GetProperties(BindingFlags.Public | BindingFlags.Instance);

            foreach(var jsonPropertyInfo in jsonTypeInfo.Properties)
            {
                var propertyInfo = propertyInfos.FirstOrDefault(p => p.Name == jsonPropertyInfo.Name);
                if(propertyInfo != null)
                {
                    DataMemberAttribute dataMemberAttribute = null;
                    // On a DataContract type, a property is renamed only when it, or the
                    // same-named property of a base type, has a DataMember with a Name; for
                    // example, [DataMember(Name = "id")] on UserId changes the JSON name to "id".
                    if(dataContractAttribute != null)
                    {
                        dataMemberAttribute = propertyInfo.GetCustomAttributes<DataMemberAttribute>().FirstOrDefault();
                        if(dataMemberAttribute == null)
                            continue;
                    }
                    else
                    {
                        // Without DataContract no DataMember is read, so dataMemberAttribute stays
                        // null and these properties keep their default names.
                        if(propertyInfo.GetCustomAttributes<Attribute>().Any())
                            continue;
                    }

                    if(dataMemberAttribute?.Name != null)
                        jsonPropertyInfo.Name = dataMemberAttribute.Name;
                }
            }
        }

        /// <summary>
        /// Checks the member's own attributes without inheritance, then moves to the public
        /// instance member of the same kind and name on the declaring type's base class and checks
        /// again. The first level with any matching attribute supplies the result, and an empty
        /// sequence is returned when the chain ends without one.
        /// </summary>
        private static System.Collections.Generic.IEnumerable<T> GetCustomAttributes<T>(this MemberInfo instance)
        {
            var member = instance;
            while(member != null)
            {
                var memberInfo = member.GetCustomAttributes(typeof(T), false);
                if(memberInfo.Any())
                    return memberInfo.Cast<T>();
                var baseType = member.DeclaringType?.BaseType;
                if(baseType != null)
                {
                    member = baseType.FindMembers(member.MemberType, BindingFlags.Public | BindingFlags.Instance, (m, s) => m.Name == (string)s, member.Name).FirstOrDefault();
                }
                else
                    member = null;
            }

            return Array.Empty<T>();
        }

        public static readonly JsonSerializerOptions DefaultJsonSerializerOptions = new JsonSerializerOptions
            {
                NumberHandling = JsonNumberHandling.AllowReadingFromString,
                TypeInfoResolver = new DefaultJsonTypeInfoResolver
                    {
                        Modifiers =
                            {
                                jsonTypeInfo =>
                                    {
                                        // Only object contracts have properties to rename, so
                                        // collections, dictionaries and primitive values pass
                                        // through unchanged.
                                        if(jsonTypeInfo.Kind != JsonTypeInfoKind.Object)
                                            return;
                                        EnrichFromDataContract(jsonTypeInfo);
                                    }
                            }
                    }
            };
    }

    internal class SystemTextJsonSerializer : IJsonSerializer
    {
        /// <summary>
        /// Each converter type must be non-abstract, carry SerializationFlagAttribute and have a
        /// public parameterless constructor, because Activator.CreateInstance builds it.
        /// </summary>
        public SystemTextJsonSerializer()
        {
            // Converters are added to this instance's own copy of the shared options, before that
            // copy is first used.
            var jsonConverters = typeof(JsonConverter).GetDerivedType()
                                                      .Where(t => !t.IsAbstract && t.FindAttribute<SerializationFlagAttribute>() != null)
                                                      .Select(Activator.CreateInstance)
                                                      .Cast<JsonConverter>();
            foreach(var jsonConverter in jsonConverters)
                options.Converters.Add(jsonConverter);
        }

        public void Serialize(Stream stream, object obj, Type objType)
        {
            try
            {
                JsonSerializer.Serialize(stream, obj, objType, options);
            }
            catch(Exception e)
            {
                // The null-conditional call lets the message be built even when obj is null.
                throw new SerializationException("Fail to serialize object of type " + obj?.GetType().Name, e);
            }
        }

        public byte[] Serialize(object obj, Type objType)
        {
            using(var memory = new MemoryStream())
            {
                Serialize(memory, obj, objType);
                return memory.ToArray();
            }
        }

        public byte[] Serialize<T>(T obj)
        {
            return Serialize(obj, typeof(T));
        }

        public string Stringify(object obj, Type objType)
        {
            var bytes = Serialize(obj, objType);
            return Encoding.UTF8.GetString(bytes);
        }

        public object Deserialize(Stream stream, Type objType)
        {
            // A seekable stream with nothing left to read is rejected up front.
            if(stream.CanSeek && stream.Position == stream.Length)
                throw new SerializationException("Fail to deserialize object from empty bytes array.");
            // A non-seekable empty stream gets past the check above and fails inside
            // JsonSerializer, where the catch wraps the error.
            try
            {
                return JsonSerializer.Deserialize(stream, objType, options);
            }
            catch(Exception e)
            {
                throw new SerializationException("Fail to deserialize type " + objType.Name, e);
            }
        }

        public object Deserialize(byte[] bytes, Type objType)
        {
            using(var stream = new MemoryStream(bytes))
                return Deserialize(stream, objType);
        }

        public T Deserialize<T>(Stream stream)
        {
            return (T)Deserialize(stream, typeof(T));
        }

        public T Deserialize<T>(byte[] bytes)
        {
            return (T)Deserialize(bytes, typeof(T));
        }

        public T Deserialize<T>(string serializedObj)
        {
            var bytes = Encoding.UTF8.GetBytes(serializedObj);
            return (T)Deserialize(bytes, typeof(T));
        }

        /// <summary>
        /// Each instance has its own copy, so instances never share converters and the static
        /// defaults get none of them.
        /// </summary>
        private readonly JsonSerializerOptions options = new JsonSerializerOptions(JsonDefaults.DefaultJsonSerializerOptions);
    }
}
