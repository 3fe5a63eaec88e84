/*
 * Shared messages and length limits for validating update-group JSON. A value longer than its
 * limit throws JsonException, so the failure surfaces as a deserialization error. Null strings
 * pass, because a null length compares as false.
 */
using System.Text.Json;

using TelnoVik.Talk.Whiteboards.Models;

namespace TelnoVik.Talk.Whiteboards.Helpers;

public static class WhiteboardUpdateGroupHelper
{
    public const string DeserializationErrorMessage           = "Ошибка десериализации WhiteboardPropertyBase";
    public const string DeserializationValueFormatErrorMessage = "Свойство value имеет неверный формат";
    public const string StringLengthLimitErrorMessage          = "Превышена максимальная длина строкового значения";
    public const int    MaxIdLength                            = 36;
    public const int    MaxTypeLength                          = 16;
    public const int    MaxPropLength                          = 200;

    public static void ValidateLength(string propName, string value, int maxLength)
    {
        ValidateLength(value, maxLength, $"Превышена максимальная длина свойства {propName} {maxLength} символов");
    }

    public static void ValidateLength(string? value, int maxLength, string errorMessage)
    {
        if (value?.Length > maxLength)
            throw new JsonException(errorMessage);
    }
}
