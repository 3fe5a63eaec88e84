/*
 * Converts whiteboard property values between JSON and a tree of value objects. Read and ReadValue
 * switch on the current token: scalars become simple values, JSON null becomes a void value, and
 * arrays and objects are built by ReadArrayValue and ReadObjectValue, which call ReadValue for
 * each child. Write mirrors this, turning null and void into JSON null and walking arrays and
 * objects recursively. Both directions share the static helpers, so a nested value of any depth
 * passes through the same code.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

using TelnoVik.Talk.Whiteboards.Constants;
using TelnoVik.Talk.Whiteboards.Helpers;
using TelnoVik.Talk.Whiteboards.Properties.Values;

namespace TelnoVik.Talk.Whiteboards.Converters;

public class WhiteboardPropertyValueConverter : JsonConverter<WhiteboardPropertyValueBase>
{
    public override WhiteboardPropertyValueBase? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        return ReadValue(ref reader);
    }

    public override void Write(Utf8JsonWriter writer, WhiteboardPropertyValueBase value, JsonSerializerOptions options)
    {
        WriteValue(writer, value, options);
    }

    /// <summary>
    /// The reader must sit on the value's first token. For an array or object it returns with the
    /// reader on the matching end token, which is where the JsonConverter contract needs Read to
    /// stop.
    /// </summary>
    internal static WhiteboardPropertyValueBase ReadValue(ref Utf8JsonReader reader)
    {
        switch (reader.TokenType)
        {
            case JsonTokenType.Null:
                return new WhiteboardVoidPropertyValue();
            case JsonTokenType.Number:
                // Int is tried first, so 5 becomes an int value, while 5.5 or 3000000000 falls
                // through to double. A number that neither call accepts reaches the break and then
                // the exception below.
                if (reader.TryGetInt32(out int intValue))
                    return new WhiteboardSimplePropertyValue<int>(intValue);
                if (reader.TryGetDouble(out double doubleValue))
                    return new WhiteboardSimplePropertyValue<double>(doubleValue);
                break;
            case JsonTokenType.String:
                var strValue = reader.GetString();
                // Strings are checked against ElementsStringLengthLimit before they are wrapped.
                WhiteboardUpdateGroupHelper.ValidateLength(strValue, WhiteboardConstants.ElementsStringLengthLimit, "Превышена максимальная длина строкового значения");
                // GetString returns null only for a Null token, and that case is handled above.
                return new WhiteboardSimplePropertyValue<string>(strValue!);
            case JsonTokenType.True:
            case JsonTokenType.False:
                return new WhiteboardSimplePropertyValue<bool>(reader.TokenType == JsonTokenType.True);
            case JsonTokenType.StartArray:
                return ReadArrayValue(ref reader);
            case JsonTokenType.StartObject:
                return ReadObjectValue(ref reader);
        }

        // Reached for tokens the switch does not list, such as a property name or an end token,
        // and for numbers that could not be read.
        throw new JsonException("Ошибка десериализации WhiteboardPropertyBase");
    }

    internal static void WriteValue(Utf8JsonWriter writer, WhiteboardPropertyValueBase? value, JsonSerializerOptions options)
    {
        // Null and void are both written as JSON null, and reading JSON null gives a void value. A
        // round trip therefore turns a null reference into a void value.
        if (value is null or WhiteboardVoidPropertyValue)
        {
            writer.WriteNullValue();
            return;
        }

        switch (value)
        {
            case WhiteboardSimplePropertyValue<int> x:
                JsonSerializer.Serialize(writer, x.Value, options);
                break;
            case WhiteboardSimplePropertyValue<double> x:
                JsonSerializer.Serialize(writer, x.Value, options);
                break;
            case WhiteboardSimplePropertyValue<bool> x:
                JsonSerializer.Serialize(writer, x.Value, options);
                break;
            case WhiteboardSimplePropertyValue<string> x:
                JsonSerializer.Serialize(writer, x.Value, options);
                break;
            case WhiteboardArrayPropertyValue x:
                writer.WriteStartArray();
                // Items are written in list order, each through the same recursive method.
                foreach (var item in x.Value)
                    WriteValue(writer, item, options);
                writer.WriteEndArray();
                break;
            case WhiteboardObjectPropertyValue x:
                writer.WriteStartObject();
                foreach (var item in x.Value)
                {
                    writer.WritePropertyName(item.Key);
                    WriteValue(writer, item.Value, options);
                }

                writer.WriteEndObject();
                break;
        }
    }

    /// <summary>
    /// Starts on StartArray. Each Read moves to the next item's first token. A nested container
    /// returns on its own end token, so the next Read continues after it. Running out of input
    /// before EndArray throws.
    /// </summary>
    private static WhiteboardArrayPropertyValue ReadArrayValue(ref Utf8JsonReader reader)
    {
        var value = new WhiteboardArrayPropertyValue();
        while (reader.Read())
        {
            if (reader.TokenType == JsonTokenType.EndArray)
                return value;

            value.Value.Add(ReadValue(ref reader)!);
        }

        throw new JsonException("Ошибка десериализации WhiteboardPropertyBase");
    }

    private static WhiteboardObjectPropertyValue ReadObjectValue(ref Utf8JsonReader reader)
    {
        var value = new WhiteboardObjectPropertyValue();
        // Holds the last property name until its value is read, then is reset to null.
        string? propertyName = null;
        while (reader.Read())
        {
            if (reader.TokenType == JsonTokenType.EndObject)
            {
                return value;
            }

            if (reader.TokenType == JsonTokenType.PropertyName)
            {
                propertyName = reader.GetString();
                continue;
            }

            // A value token with no property name before it is rejected.
            if (propertyName is null)
                throw new JsonException("Свойство value имеет неверный формат");
            value.Value.Add(propertyName, ReadValue(ref reader)!);
            propertyName = null;
        }

        throw new JsonException("Ошибка десериализации WhiteboardPropertyBase");
    }
}
