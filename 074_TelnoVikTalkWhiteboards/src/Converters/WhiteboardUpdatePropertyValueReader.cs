/*
 * Turns the JSON value at the reader's current token into a tree of whiteboard property values.
 * ReadValue picks the value type from the token, and arrays and objects recurse back into
 * ReadValue for each element. Each call leaves the reader on the value's last token, which lets
 * the enclosing loop's next Read reach the following element.
 */
using System.Text.Json;

using TelnoVik.Talk.Whiteboards.Helpers;
using TelnoVik.Talk.Whiteboards.Properties.Values;

namespace TelnoVik.Talk.Whiteboards.Converters;

public class WhiteboardUpdatePropertyValueReader
{
    /// <summary>
    /// Upper bound passed to the length check for string values.
    /// </summary>
    private const int PropertyStringValueMaxLength = 6000;

    public WhiteboardPropertyValueBase ReadValue(ref Utf8JsonReader reader)
    {
        switch (reader.TokenType)
        {
            case JsonTokenType.Null:
                return new WhiteboardVoidPropertyValue();

            case JsonTokenType.Number:
                // An integer is tried first, so 42 becomes an int value, while 3000000000
                // overflows Int32 and becomes a double.
                if (reader.TryGetInt32(out var intValue))
                {
                    return new WhiteboardSimplePropertyValue<int>(intValue);
                }

                if (reader.TryGetDouble(out var doubleValue))
                {
                    return new WhiteboardSimplePropertyValue<double>(doubleValue);
                }

                // A number that fits neither type leaves the switch and reaches the exception
                // below.
                break;

            case JsonTokenType.String:
                var stringValue = reader.GetString()!;
                WhiteboardUpdateGroupHelper.ValidateLength(stringValue, PropertyStringValueMaxLength, "Превышена максимальная длина строкового значения");
                return new WhiteboardSimplePropertyValue<string>(stringValue);

            case JsonTokenType.True:
            case JsonTokenType.False:
                return new WhiteboardSimplePropertyValue<bool>(reader.TokenType == JsonTokenType.True);

            case JsonTokenType.StartArray:
                return ReadArrayValue(ref reader);

            case JsonTokenType.StartObject:
                return ReadObjectValue(ref reader);
        }

        throw new JsonException("Ошибка десериализации WhiteboardPropertyBase");
    }

    private WhiteboardArrayPropertyValue ReadArrayValue(ref Utf8JsonReader reader)
    {
        var result = new WhiteboardArrayPropertyValue();

        // Each Read moves past the end of the previous element, so the reader lands on the next
        // element's first token or on EndArray.
        while (reader.Read())
        {
            if (reader.TokenType == JsonTokenType.EndArray)
                return result;

            result.Value.Add(ReadValue(ref reader));
        }

        // The input ran out before EndArray was reached.
        throw new JsonException("Ошибка десериализации WhiteboardPropertyBase");
    }

    private WhiteboardObjectPropertyValue ReadObjectValue(ref Utf8JsonReader reader)
    {
        var result = new WhiteboardObjectPropertyValue();
        string? propertyName = null;

        while (reader.Read())
        {
            switch (reader.TokenType)
            {
                case JsonTokenType.EndObject:
                    return result;

                case JsonTokenType.PropertyName:
                    // The name is held until the next token, which is the property's value.
                    propertyName = reader.GetString();
                    break;

                default:
                {
                    if (propertyName == null)
                        throw new JsonException("Свойство value имеет неверный формат");

                    result.Value.Add(propertyName, ReadValue(ref reader));
                    // Cleared so that each name pairs with exactly one value.
                    propertyName = null;
                    break;
                }
            }
        }

        throw new JsonException("Ошибка десериализации WhiteboardPropertyBase");
    }
}
