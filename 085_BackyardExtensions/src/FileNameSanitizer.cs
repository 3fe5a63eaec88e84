using System.Buffers;
using static Backyard.Extensions.MemoryExtensions;

namespace Backyard.Extensions;

/// <summary>
/// Enumerates the strategies used when sanitizing untrusted file name input.
/// </summary>
public enum FileNameSanitizationStrategy
{
    /// <summary>
    /// Replaces each invalid character with the supplied replacement character.
    /// </summary>
    ReplaceInvalidCharacters,

    /// <summary>
    /// Removes invalid characters from the resulting file name.
    /// </summary>
    StripInvalidCharacters,
}

/// <summary>
/// Provides span-first file name sanitization helpers intended for external input.
/// </summary>
public static class FileNameSanitizer
{
    private static bool IsWindowsReservedFileName(ReadOnlySpan<char> fileName)
    {
        var separatorIndex = fileName.IndexOf('.');
        var baseName = separatorIndex < 0 ? fileName : fileName[..separatorIndex];

        return baseName.Equals("CON".AsSpan(), StringComparison.OrdinalIgnoreCase) ||
               baseName.Equals("PRN".AsSpan(), StringComparison.OrdinalIgnoreCase) ||
               baseName.Equals("AUX".AsSpan(), StringComparison.OrdinalIgnoreCase) ||
               baseName.Equals("CLOCK$".AsSpan(), StringComparison.OrdinalIgnoreCase) ||
               baseName.Equals("NUL".AsSpan(), StringComparison.OrdinalIgnoreCase) ||
               (baseName.Length == 4 &&
                (baseName[..3].Equals("COM".AsSpan(), StringComparison.OrdinalIgnoreCase) ||
                 baseName[..3].Equals("LPT".AsSpan(), StringComparison.OrdinalIgnoreCase)) &&
                baseName[3] is >= '1' and <= '9');
    }

    /// <summary>
    /// Set of invalid file name characters.
    /// </summary>
    private static readonly SearchValues<char> InvalidFileNameCharacters = SearchValues.Create(":<>/\\|?*\"");
}
