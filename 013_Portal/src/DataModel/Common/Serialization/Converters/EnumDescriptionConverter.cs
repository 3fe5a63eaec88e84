/*
 * Newtonsoft converter that maps enums to and from text labels. On write it looks up the member's
 * DescriptionAttribute by reflection. On read it handles null first, then integers, then
 * description text, and finally falls back to Enum.Parse on the member name.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace Portal.DataModel.Common.Serialization.Converters
{
    /// <summary>
    /// Writes an enum member as its Description (its name when it has none); reads a description,
    /// a name (any case) or a number.
    /// </summary>
    public class EnumDescriptionConverter : JsonConverter
    {
        /// <summary>
        /// Nullable enums qualify too, because the underlying type is checked.
        /// </summary>
        public override bool CanConvert(Type objectType) => (Nullable.GetUnderlyingType(objectType) ?? objectType).IsEnum;

        public override void WriteJson(JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }
            var name = value.ToString();
            // A value with no matching field, such as a flags combination "A, B" or an undefined
            // number "7", gives a null field, so that ToString text is written as is.
            var field = value.GetType().GetField(name);
            writer.WriteValue(field?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? name);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            var enumType = Nullable.GetUnderlyingType(objectType) ?? objectType;
            // Null is accepted only when the target is Nullable<T>; a plain enum target throws.
            if (reader.TokenType == JsonToken.Null)
                return enumType == objectType ? throw new JsonSerializationException($"Null for {enumType.Name}.") : null;
            // Integers skip the description lookup and are not checked against defined members, so
            // 7 becomes the enum value 7.
            if (reader.TokenType == JsonToken.Integer)
                return Enum.ToObject(enumType, Convert.ToInt64(reader.Value));
            var text = reader.Value?.ToString();
            var byDescription = enumType.GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(f => string.Equals(f.GetCustomAttribute<DescriptionAttribute>()?.Description, text, StringComparison.OrdinalIgnoreCase));
            if (byDescription != null)
                return byDescription.GetValue(null);
            // Unknown text makes Enum.Parse throw ArgumentException; null text throws
            // ArgumentNullException.
            return Enum.Parse(enumType, text, true);
        }
    }
}
