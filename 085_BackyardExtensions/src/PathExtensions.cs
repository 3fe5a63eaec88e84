namespace Backyard.Extensions;

/// <summary>
/// A PathExtensions.
/// </summary>
public static class PathExtensions
{
    /// <summary>
    /// Gets the extension.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <param name="includePeriod">Bool include period.</param>
    /// <returns>The span.</returns>
    public static ReadOnlySpan<char> GetExtension(ReadOnlySpan<char> path, bool includePeriod)
    {
        var span = System.IO.Path.GetExtension(path);
        return includePeriod ? span : span.IsEmpty ? span : span[1..];
    }

    /// <summary>
    /// Gets the file name version.
    /// </summary>
    /// <param name="path">The path.</param>
    /// <returns>The span.</returns>
    public static ReadOnlySpan<char> GetFileNameVersion(ReadOnlySpan<char> path)
    {
        ReadOnlySpan<char> version = System.IO.Path.GetFileNameWithoutExtension(path);

        if (version.IsEmpty || version[^1] != ')')
            return default;

        var openIndex = version.LastIndexOf('(');
        if (openIndex <= 0 || version[openIndex - 1] != ' ')
            return default;

        var start = openIndex + 1;
        return version.Slice(start, version.Length - 1 - start);
    }
}
