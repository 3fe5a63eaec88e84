/*
 * Reads enum values the way StringEnumConverter does, but turns a JsonSerializationException into
 * the fallback value passed to the constructor. An unrecognised name or number therefore still
 * deserializes instead of failing the whole document.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace Portal.DataModel.Common.Serialization.Converters
{
    /// <summary>
    /// Десереализует в Unknown при неудачи дессереализации
    /// </summary>
    internal class UnknownOnFailEnumConverter<TEnum> : StringEnumConverter
        where TEnum : struct
    {
        private readonly TEnum unknown;

        public UnknownOnFailEnumConverter(TEnum unknown)
        {
            this.unknown = unknown;
            // The default naming strategy matches enum names exactly as declared, with no
            // camel-case conversion.
            NamingStrategy = new DefaultNamingStrategy();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
            JsonSerializer serializer)
        {
            try
            {
                return base.ReadJson(reader, objectType, existingValue, serializer);
            }
            catch (JsonSerializationException)
            {
                // Only JsonSerializationException is caught; every other exception still
                // propagates.
                return unknown;
            }
        }
    }
}
