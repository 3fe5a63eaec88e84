/*
 * Reads polymorphic JSON with Json.NET. For a type that has a discriminator resolver, it buffers
 * the incoming object and reads the discriminator property's value. The resolver maps that value
 * to a concrete type, which is then created and filled from the same buffered object.
 * IgnoreUnknownTypes on the discriminator property chooses between returning null and throwing
 * when the value is missing or unmapped.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using TelnoVik.Billy.Core.Serialization.CustomSerialization.PolymorphicSerialization;

namespace TelnoVik.Billy.Core.Serialization.CustomSerialization
{
    internal class PolymorphicJsonConverter : JsonConverter
    {
        /// <summary>
        /// Json.NET skips WriteJson when CanWrite is false, so these types are written by its
        /// ordinary contract.
        /// </summary>
        public override bool CanWrite => false;

        public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;
            var discriminatorProvider = DiscriminatorGetters.Provide(objectType);
            var propertyInfo = discriminatorProvider.GetDiscriminatorPropertyInfo(objectType);

            // Buffering the whole object lets the discriminator appear anywhere in it and allows a
            // second pass for Populate.
            var item = JObject.Load(reader);
            Type? realType;
            if (propertyInfo.GetCustomAttribute<IgnoreUnknownTypesAttribute>()
                           ?.IgnoreUnknownTypes ??
                false)
            {
                realType = discriminatorProvider.GetUnsafeRealObjectType(objectType, p =>
                                                                                     {
                                                                                         // The key is the DataMember name, else the property
                                                                                         // name, matched ignoring case; the value is
                                                                                         // converted to the property type and back to text,
                                                                                         // so a numeric enum value becomes the member name
                                                                                         // that the resolver parses again.
                                                                                         if (!item.TryGetValue(p.GetCustomAttribute<DataMemberAttribute>()?.Name ?? p.Name, StringComparison.OrdinalIgnoreCase, out var value))
                                                                                             return null;
                                                                                         return value.ToObject(p.PropertyType)?.ToString();
                                                                                     });
                if (realType == null)
                    return null;
            }
            else
            {
                realType = discriminatorProvider.GetRealObjectType(objectType,
                                                                   p =>
                                                                   {
                                                                       // Strict path: a missing discriminator throws here,
                                                                       // and an unmapped value throws inside
                                                                       // GetRealObjectType.
                                                                       if (!item.TryGetValue(p.GetCustomAttribute<DataMemberAttribute>()?.Name ?? p.Name, StringComparison.OrdinalIgnoreCase, out var value))
                                                                           throw new SerializationException("Не смогли считать значение свойства (" + p.Name + ")");
                                                                       return value.ToObject(p.PropertyType)?.ToString();
                                                                   });
            }

            var result = Activator.CreateInstance(realType);
            // Populate fills the existing instance instead of deserializing a new root, so this
            // converter is not re-entered even when realType equals objectType; the discriminator
            // property is populated like any other.
            serializer.Populate(item.CreateReader(), result);
            return result;
        }

        public override bool CanConvert(Type objectType)
        {
            return DiscriminatorGetters.Exists(objectType);
        }
    }
}
