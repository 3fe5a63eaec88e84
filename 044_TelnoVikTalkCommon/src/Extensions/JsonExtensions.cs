using System.Text.Json;

namespace TelnoVik.Talk.Common.Extensions;

public static class JsonExtensions
{
    /// <summary>
    /// Shared web options (camelCase names, case-insensitive reading); hosts add their converters
    /// to it at startup.
    /// </summary>
    public static JsonSerializerOptions Options { get; } = new(JsonSerializerDefaults.Web);

    public static string Serialize<T>(this T value)
    {
        return JsonSerializer.Serialize(value, Options);
    }

    public static byte[] SerializeToUtf8Bytes<T>(this T value)
    {
        return JsonSerializer.SerializeToUtf8Bytes(value, Options);
    }

    public static T? Deserialize<T>(this string json)
    {
        return JsonSerializer.Deserialize<T>(json, Options);
    }

    public static T? ToObject<T>(this JsonElement element)
    {
        return element.Deserialize<T>(Options);
    }

    /// <summary>
    /// A missing or null property gives null, or throws KeyNotFoundException when required.
    /// </summary>
    public static string? ReadStringProperty(this JsonElement element, string propertyName, bool required)
    {
        if (element.TryGetProperty(propertyName, out var property) && property.ValueKind != JsonValueKind.Null)
            return property.GetString();
        if (required)
            throw new KeyNotFoundException($"Required property '{propertyName}' is missing");
        return null;
    }
}
