using System.Text.Encodings.Web;
using System.Text.Json;

namespace TelnoVik.Talk.MiroExporter.Utilities;

internal static class JsonUtilities
{
    /// <summary>
    /// Web defaults give camelCase names and case-insensitive reading; relaxed escaping leaves
    /// non-ASCII text such as Cyrillic unescaped.
    /// </summary>
    internal static readonly JsonSerializerOptions Options = new(JsonSerializerDefaults.Web)
    {
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
    };
}
