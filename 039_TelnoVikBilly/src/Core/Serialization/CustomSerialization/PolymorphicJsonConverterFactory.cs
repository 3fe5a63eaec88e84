/*
 * Gives System.Text.Json discriminator-based reading and also handles writing. For each type with
 * a resolver, the factory builds a generic converter that parses the value into a JsonElement,
 * resolves the concrete type from the discriminator property, and deserializes the element as that
 * type. Whenever the concrete or runtime type equals the converted type, the options are copied
 * without this factory, so the call does not land back in the same converter.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace TelnoVik.Billy.Core.Serialization.CustomSerialization
{
    internal class PolymorphicJsonConverterFactory : JsonConverterFactory
    {
        public override bool CanConvert(Type typeToConvert)
        {
            return DiscriminatorGetters.Exists(typeToConvert);
        }

        public override JsonConverter CreateConverter(
            Type typeToConvert, JsonSerializerOptions options)
        {
            // Builds a DiscriminatorBasedConverter closed over the requested type, one instance
            // per call.
            return Activator.CreateInstance(
                    typeof(DiscriminatorBasedConverter<>).MakeGenericType(typeToConvert)) as
                JsonConverter;
        }

        private class DiscriminatorBasedConverter<T> : JsonConverter<T>
            where T : class
        {
            public override T? Read(ref Utf8JsonReader reader, Type typeToConvert,
                                   JsonSerializerOptions options)
            {
                // ParseValue copies the whole value, so the discriminator can be read wherever it
                // sits and the element deserialized afterwards.
                var item = JsonElement.ParseValue(ref reader);
                var realType = ResolveDiscriminatorType(item, typeToConvert, options);
                if (realType == null)
                    return null;
                // A subtype carries the discriminator too, so it selects this converter again; once
                // realType is the type being read, it is read without these converters.
                return JsonSerializer.Deserialize(item, realType,
                                                  realType == typeToConvert ? WithoutDiscriminatorConverters(options) : options) as T;
            }

            private static JsonSerializerOptions WithoutDiscriminatorConverters(JsonSerializerOptions options)
            {
                var copy = new JsonSerializerOptions(options);
                // The copy leaves the caller's options untouched; walking backwards keeps RemoveAt
                // from shifting entries not yet checked.
                for (var i = copy.Converters.Count - 1; i >= 0; i--)
                    if (copy.Converters[i] is PolymorphicJsonConverterFactory)
                        copy.Converters.RemoveAt(i);
                return copy;
            }

            private static Type? ResolveDiscriminatorType(JsonElement item, Type typeToConvert, JsonSerializerOptions options)
            {
                var provider = DiscriminatorGetters.Provide(typeToConvert);
                // IgnoreUnknownTypes on the discriminator property selects the lenient lookup,
                // whose null result Read passes on as null.
                if (provider.GetDiscriminatorPropertyInfo(typeToConvert).GetCustomAttribute<IgnoreUnknownTypesAttribute>()
                            ?.IgnoreUnknownTypes ??
                    false)
                    return provider.GetUnsafeRealObjectType(typeToConvert,
                                                            p => ResolveDiscriminatorValue(item, p, options));
                return provider.GetRealObjectType(typeToConvert,
                                                  p => ResolveDiscriminatorValue(item, p, options) ?? throw new SerializationException("Не смогли считать значение свойства (" + p.Name + ")"));
            }

            private static string? ResolveDiscriminatorValue(JsonElement node, System.Reflection.PropertyInfo propertyInfo, JsonSerializerOptions options)
            {
                var name = propertyInfo.GetCustomAttribute<DataMemberAttribute>()?.Name ?? propertyInfo.Name;
                // The name goes through the naming policy, so with camel case a property Kind is
                // looked up as kind, and the match is case-sensitive; a number yields its raw
                // text, such as "3", and a string yields its content.
                return node.TryGetProperty(options.PropertyNamingPolicy?.ConvertName(name) ?? name, out var value)
                           ? value.ToString()
                           : null;
            }

            public override void Write(Utf8JsonWriter writer, T value,
                                      JsonSerializerOptions options)
            {
                // Serializing as object uses the runtime type; only an exact T drops this factory,
                // while a subtype keeps it and gets its own converter if it has a resolver.
                JsonSerializer.Serialize<object>(writer, value,
                                                 value.GetType() == typeof(T) ? WithoutDiscriminatorConverters(options) : options);
            }
        }
    }
}
