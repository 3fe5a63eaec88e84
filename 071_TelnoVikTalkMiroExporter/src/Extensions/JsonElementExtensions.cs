/*
 * Reads a named string property from a JSON element. It returns false when the property is absent
 * and also when its value is JSON null.
 */
using System.Text.Json;

namespace TelnoVik.Talk.MiroExporter.Extensions;

internal static class JsonElementExtensions
{
    internal static bool TryGetPropertyValue(this JsonElement element, string propertyName, out string? value)
    {
        if (!element.TryGetProperty(propertyName, out var propertyValue))
        {
            value = null;
            return false;
        }

        value = propertyValue.GetString();
        return value != null;
    }
}
