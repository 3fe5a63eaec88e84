using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Drive2.ServiceModel
{
    /// <summary>
    /// Значение поля документа одного из типов <see cref="TypeCode"/>; в JSON пишется как {"Type": ..., "Value": ...}.
    /// </summary>
    [JsonConverter(typeof(DriveDocumentValueJsonConverter))]
    public class DriveDocumentValue
    {
        /// <summary>
        /// Private: values come only from the implicit conversions, which tie Type to the runtime
        /// type of Value.
        /// </summary>
        private DriveDocumentValue(object value, TypeCode type)
        {
            Value = value;
            Type = type;
        }

        public object Value { get; }

        public TypeCode Type { get; }

        /// <summary>
        /// A null string or list converts to a null reference, not to a value that holds null.
        /// </summary>
        public static implicit operator DriveDocumentValue(string value) => value == null ? null : new DriveDocumentValue(value, TypeCode.String);
        public static implicit operator DriveDocumentValue(Guid value) => new DriveDocumentValue(value, TypeCode.Guid);
        public static implicit operator DriveDocumentValue(DateTime value) => new DriveDocumentValue(value, TypeCode.Datetime);
        public static implicit operator DriveDocumentValue(int value) => new DriveDocumentValue(value, TypeCode.Int);
        public static implicit operator DriveDocumentValue(long value) => new DriveDocumentValue(value, TypeCode.Long);
        public static implicit operator DriveDocumentValue(bool value) => new DriveDocumentValue(value, TypeCode.Bool);
        public static implicit operator DriveDocumentValue(List<string> value) => value == null ? null : new DriveDocumentValue(value, TypeCode.List);

        /// <summary>
        /// Lists print comma-joined, so [a, b] becomes "a,b"; other values use invariant culture.
        /// </summary>
        public override string ToString() => Value is List<string> list ? string.Join(",", list) : Convert.ToString(Value, CultureInfo.InvariantCulture);
    }

    public class DriveDocumentValueJsonConverter : JsonConverter<DriveDocumentValue>
    {
        public override void WriteJson(JsonWriter writer, DriveDocumentValue value, JsonSerializer serializer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName(nameof(DriveDocumentValue.Type));
            writer.WriteValue(value.Type.ToString());
            writer.WritePropertyName(nameof(DriveDocumentValue.Value));
            // DateTime is written as UTC round-trip text, for example
            // 2020-01-01T00:00:00.0000000Z, rather than through the serializer's own date
            // handling.
            if (value.Value is DateTime dateTime)
                writer.WriteValue(dateTime.ToUniversalTime().ToString("o", CultureInfo.InvariantCulture));
            else
                serializer.Serialize(writer, value.Value);
            writer.WriteEndObject();
        }

        public override DriveDocumentValue ReadJson(JsonReader reader, Type objectType, DriveDocumentValue existingValue,
            bool hasExistingValue, JsonSerializer serializer)
        {
            // JSON null reads as a null value; any other token must be an object.
            if (reader.TokenType == JsonToken.Null)
                return null;
            var json = JObject.Load(reader);
            try
            {
                var value = json.GetValue(nameof(DriveDocumentValue.Value), StringComparison.OrdinalIgnoreCase);
                // Property names and the type name match case-insensitively, so "type": "long" is
                // accepted.
                switch (Enum.Parse(typeof(TypeCode), (string) json.GetValue(nameof(DriveDocumentValue.Type), StringComparison.OrdinalIgnoreCase), true))
                {
                    case TypeCode.String: return (string) value;
                    case TypeCode.Guid: return Guid.Parse((string) value);
                    // Accepts a token already read as a date as well as a string. RoundtripKind
                    // keeps the kind the text carries, so a trailing Z gives Utc.
                    case TypeCode.Datetime: return value.Type == JTokenType.Date ? (DateTime) value : DateTime.Parse((string) value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                    case TypeCode.Int: return (int) value;
                    case TypeCode.Long: return (long) value;
                    case TypeCode.Bool: return (bool) value;
                    case TypeCode.List: return value.Select(x => (string) x).ToList();
                }
            }
            catch (Exception e) when (!(e is DriveDocumentValueParsingException))
            {
                // Wraps any read failure, such as a missing Value or an unknown type name, and
                // includes the source JSON; the parsing exception itself passes through.
                throw new DriveDocumentValueParsingException($"Can't parse document value {json}", e);
            }
            // Reached only for a TypeCode member that has no case above.
            throw new DriveDocumentValueParsingException($"Unknown document value type in {json}");
        }
    }
}
