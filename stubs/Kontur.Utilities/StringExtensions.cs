// Stand-in for Kontur.Utilities: the string and sequence helpers the parts call.
namespace Kontur.Utilities;

public static class StringExtensions
{
    public static bool IgnoreCaseEquals(this string? value, string? other) =>
        string.Equals(value, other, StringComparison.OrdinalIgnoreCase);

    public static string[] SplitOnFirst(this string value, char separator)
    {
        var index = value.IndexOf(separator);
        return index < 0 ? new[] {value} : new[] {value[..index], value[(index + 1)..]};
    }

    public static string ToOneString<T>(this IEnumerable<T> items, string separator) =>
        string.Join(separator, items);
}

public static class Enum<T> where T : struct
{
    public static bool TryParse(string value, out T result, bool ignoreCase = false)
    {
        if (Enum.TryParse(typeof(T), value, ignoreCase, out var parsed) && parsed is T typed)
        {
            result = typed;
            return true;
        }

        result = default;
        return false;
    }
}
