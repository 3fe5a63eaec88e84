using System.Buffers;
using System.Collections.Frozen;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Backyard.Extensions;

/// <summary>
/// Provides optimized extension methods for <see cref="string"/>, designed for high-performance
/// scenarios such as web APIs and ORMs.
/// All extension methods are based on available span-based helpers.
/// </summary>
public static class StringExtensions
{
    /// <summary>
    /// Convert a word from singular to plural.
    /// <br/><br/>
    /// Added numerous plural exceptions to handle non-standard
    /// and uncountable words correctly.
    /// </summary>
    private static readonly FrozenDictionary<string, string>.AlternateLookup<ReadOnlySpan<char>> PluralExceptions = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
    {
        ["person"] = "people",
        ["woman"] = "women",
        ["man"] = "men",
        ["child"] = "children",
        ["tooth"] = "teeth",
        ["foot"] = "feet",
        ["mouse"] = "mice",
        ["belief"] = "beliefs",
        ["photo"] = "photos",
        ["piano"] = "pianos",
        ["goods"] = "goods",
        ["customs"] = "customs",
        ["series"] = "series",
        ["aircraft"] = "aircraft",
        ["roof"] = "roofs"
    }.ToFrozenDictionary(StringComparer.OrdinalIgnoreCase).GetAlternateLookup<ReadOnlySpan<char>>();

    /// <summary>
    /// The search uses the same keys and ignore-case comparison as the lookup, so each hit can be
    /// confirmed by a dictionary lookup.
    /// </summary>
    private static readonly SearchValues<string> PluralExceptionWords = SearchValues.Create(CollectionsMarshal.AsSpan(PluralExceptions.Dictionary.Keys.ToList()), StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// The longest key bounds how much of the word's end must be scanned for an exception.
    /// </summary>
    private static readonly int PluralExceptionMaxLength = PluralExceptions.Dictionary.Keys.Max(x => x.Length);

    /// <summary>
    /// Capitalize the first character of the source string.
    /// </summary>
    /// <remarks>This method is a lot faster than <see cref="TextInfo.ToUpper(char)" />.</remarks>
    /// <param name="source">The source string.</param>
    /// <returns>The input string with its first character capitalized.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="source" /> is <see langword="null" />.</exception>
    public static string Capitalize(this string source)
    {
        ArgumentNullException.ThrowIfNull(source);

        // Empty, leading-whitespace or already upper-case input is returned as the same instance
        // without allocating.
        if (source.Length == 0 || char.IsWhiteSpace(source[0]) || char.IsUpper(source[0]))
        {
            return source;
        }

        return string.Create(source.Length, source, static (chars, str) => MemoryExtensions.Capitalize(str.AsSpan(), chars));
    }

    /// <summary>
    /// Decapitalize the first character of the source string.
    /// </summary>
    /// <remarks>This method is a lot faster than <see cref="TextInfo.ToLower(char)" />.</remarks>
    /// <param name="source">The source string.</param>
    /// <returns>The input string with its first character decapitalized.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="source" /> is <see langword="null" />.</exception>
    public static string Decapitalize(this string source)
    {
        ArgumentNullException.ThrowIfNull(source);

        // Empty, leading-whitespace or already lower-case input is returned as the same instance
        // without allocating.
        if (source.Length == 0 || char.IsWhiteSpace(source[0]) || char.IsLower(source[0]))
        {
            return source;
        }

        return string.Create(source.Length, source, static (chars, str) => MemoryExtensions.Decapitalize(str.AsSpan(), chars));
    }

    /// <summary>
    /// Removes all leading, trailing, and duplicate whitespace from a string.
    /// </summary>
    /// <param name="source">The source string.</param>
    /// <returns>The input string stripped of all leading, trailing, and duplicate whitespace.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="source" /> is <see langword="null" />.</exception>
    public static string CollapseWhitespaces(this string source)
    {
        ArgumentNullException.ThrowIfNull(source);

        // Trimming first means the collapse count never sees leading or trailing whitespace, so
        // the output has none.
        ReadOnlySpan<char> span = source.AsSpan().Trim();

        if (span.IsEmpty)
        {
            return string.Empty;
        }

        // This length must equal what MemoryExtensions.CollapseWhitespaces writes, because
        // string.Create fills a buffer of exactly this size.
        int collapseLength = GetCollapseWhitespacesLength(span);

        // Return early if no collapsing is needed.
        if (collapseLength == span.Length)
        {
            return span.ToString();
        }

        return string.Create(collapseLength, span, static (buffer, src) => MemoryExtensions.CollapseWhitespaces(src, buffer));
    }

    /// <summary>
    /// Characters of Russian alphabet transliteration.
    /// </summary>
    /// <param name="source">The source string.</param>
    /// <returns>The input Russian string transliterated into a Latin string.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="source" /> is <see langword="null" />.</exception>
    public static string Transliterate(this string source)
    {
        ArgumentNullException.ThrowIfNull(source);

        // Empty input returns string.Empty without computing a length.
        if (source.Length == 0)
        {
            return string.Empty;
        }

        int outputLength = GetTransliteratedLength(source.AsSpan());

        return string.Create(outputLength, source, static (chars, src) => MemoryExtensions.Transliterate(src.AsSpan(), chars));
    }

    /// <summary>
    /// Rules for converting words from singular to plural.
    /// </summary>
    /// <param name="source">The source string.</param>
    /// <returns>The input string converted from singular to plural.</returns>
    /// <exception cref="ArgumentNullException"><paramref name="source" /> is <see langword="null" />.</exception>
    public static string Pluralize(this string source)
    {
        ArgumentNullException.ThrowIfNull(source);

        // Words shorter than three chars are returned as is; GetPluralEnding reads source[^2],
        // which also needs at least two chars.
        if (source.Length < 3)
        {
            return source;
        }

        int prefixLength;
        // Only the last PluralExceptionMaxLength chars can hold an exception that ends the word;
        // longer words are trimmed so the search stays bounded.
        ReadOnlySpan<char> sourceSpan = source.Length > PluralExceptionMaxLength
            ? source.AsSpan(^PluralExceptionMaxLength..)
            : source.AsSpan();

        int wordPos = sourceSpan.IndexOfAny(PluralExceptionWords);
        // The span from the first match to the end must equal a whole exception key, so only words
        // that end in an exception are replaced, e.g. "Salesperson" becomes "Salespeople".
        if (wordPos >= 0 && PluralExceptions.TryGetValue(sourceSpan[wordPos..], out string? word))
        {
            // Prefix is everything before the matched exception; for "Salesperson" (11) with match
            // "person" (6) it is 5.
            prefixLength = source.Length - (sourceSpan.Length - wordPos);

            return string.Create(prefixLength + word.Length, (source, word, prefixLength), static (chars, state) =>
            {
                (string sourceStr, string wordStr, int prefixLength) = state;

                // Copy the word part.
                sourceStr.AsSpan(..prefixLength).CopyTo(chars);

                // Capitalize the plural part.
                if (char.IsUpper(sourceStr[prefixLength]))
                {
                    MemoryExtensions.Capitalize(wordStr.AsSpan(), chars[prefixLength..]);
                }
                else
                {
                    wordStr.CopyTo(chars[prefixLength..]);
                }
            });
        }

        (string ending, Index prefixIndex) = GetPluralEnding(source.AsSpan());

        // The prefix keeps the word up to where the ending starts, e.g. "city" with ^1 keeps "cit"
        // and appends "ies".
        prefixLength = prefixIndex.GetOffset(source.Length);

        return string.Create(prefixLength + ending.Length, (source, ending, prefixLength), static (chars, state) =>
        {
            (string sourceStr, string endingStr, int prefixLength) = state;

            // First part, copy the word part itself.
            sourceStr.AsSpan(..prefixLength).CopyTo(chars);

            // Second part, copy the plural part.
            endingStr.CopyTo(chars[prefixLength..]);
        });
    }

    /// <summary>
    /// Separates a string by splitting it into multiple parts of a specified length and joining them back together,
    /// with the specified separator between each part.
    /// </summary>
    /// <param name="str">The string to separate.</param>
    /// <param name="partLength">The desired length of each part.</param>
    /// <param name="separator">The string to append between each part.</param>
    /// <returns>
    /// A string composed of the separated parts of the original string, joined by the specified separator.
    /// If the string length is less than or equal to the specified part length, the original string is returned unchanged.
    /// If either the initial string or the separator is empty, the original string is returned unchanged.
    /// </returns>
    /// <exception cref="ArgumentNullException"><paramref name="str" /> or <paramref name="separator" /> is <c>null</c>.</exception>
    public static string Separate(this string str, int partLength, string separator)
    {
        ArgumentNullException.ThrowIfNull(str);
        ArgumentNullException.ThrowIfNull(separator);

        // Strings no longer than partLength come back unchanged, so a non-positive partLength is
        // rejected only when splitting would actually happen.
        if (str.Length == 0 || separator.Length == 0 || partLength >= str.Length)
        {
            return str;
        }

        // Zero or a negative partLength would give no progress when splitting, so it throws here.
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(partLength);

        return string.Create(GetSeparationOutputLength(str.Length, partLength, separator.Length), (str, partLength, separator), static (chars, state) => MemoryExtensions.Separate(state.str.AsSpan(), state.partLength, state.separator.AsSpan(), chars));
    }

    internal static string Remove(this string src, Range removeRange)
    {
        (int offset, int length) = removeRange.GetOffsetAndLength(src.Length);
        return src.Remove(offset, length);
    }

    /// <summary>
    /// Calculates the length of the output string generated by separating an input string
    /// into parts of a given length and appending a separator between each part.
    /// </summary>
    /// <param name="inputLength">The length of the input string.</param>
    /// <param name="partLength">The desired length of each separated part.</param>
    /// <param name="separatorLength">The length of the separator to append between each part.</param>
    /// <returns>
    /// The total length of the output string after separating the input string
    /// and appending the separators between each part.
    /// </returns>
    /// <exception cref="ArgumentOutOfRangeException">
    /// Thrown when <paramref name="inputLength"/> is negative, <paramref name="partLength"/> is negative,
    /// or <paramref name="separatorLength"/> is less than or equal to zero.
    /// </exception>
    internal static int GetSeparationOutputLength(int inputLength, int partLength, int separatorLength)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(inputLength);
        ArgumentOutOfRangeException.ThrowIfNegative(partLength);
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(separatorLength);

        if (inputLength == 0)
        {
            return 0;
        }

        // A zero partLength is treated as no splitting and returns the input length.
        if (partLength == 0 || inputLength <= partLength)
        {
            return inputLength;
        }

        (int parts, int remainder) = Math.DivRem(inputLength, partLength);
        // With an exact division the last part has no separator after it, e.g. length 8 and part 4
        // give 2 parts and 1 separator, so 8 + 1 * sepLen.
        if (remainder == 0)
        {
            parts--;
        }

        // Length 10, part 4, separator 1 gives 3 parts and 2 separators, total 12.
        return inputLength + (parts * separatorLength);
    }

    private static (string Ending, Index PrefixIndex) GetPluralEnding(ReadOnlySpan<char> source)
    {
        static bool IsVowel(char ch)
        {
            switch (char.ToLower(ch))
            {
                case 'a' or 'e' or 'i' or 'o' or 'u':
                    return true;
                default:
                    return false;
            }
        }

        if (source.EndsWith("o", StringComparison.OrdinalIgnoreCase))
        {
            // A vowel before the final o gives "s" ("radio" to "radios"), otherwise "es" ("hero"
            // to "heroes"); exceptions such as "photo" are handled before this.
            return (IsVowel(source[^2]) ? "s" : "es", Index.End);
        }

        if (source.EndsWith("sh", StringComparison.OrdinalIgnoreCase) ||
            source.EndsWith("ch", StringComparison.OrdinalIgnoreCase) ||
            source.EndsWith("ss", StringComparison.OrdinalIgnoreCase) ||
            source.EndsWith("s", StringComparison.OrdinalIgnoreCase) ||
            source.EndsWith("x", StringComparison.OrdinalIgnoreCase) ||
            source.EndsWith("z", StringComparison.OrdinalIgnoreCase))
        {
            return ("es", Index.End);
        }

        // Consonant plus y drops the y ("city" to "cities"); vowel plus y falls through to the
        // default "s".
        if (!IsVowel(source[^2]) && source.EndsWith("y", StringComparison.OrdinalIgnoreCase))
        {
            return ("ies", ^1);
        }

        if (source.EndsWith("f", StringComparison.OrdinalIgnoreCase))
        {
            return ("ves", ^1);
        }

        // This check only runs for words not already ending in "f", so "knife" becomes "knives" by
        // dropping two chars.
        if (source.EndsWith("fe", StringComparison.OrdinalIgnoreCase))
        {
            return ("ves", ^2);
        }

        // Default case.
        return ("s", Index.End);
    }

    private static int GetCollapseWhitespacesLength(ReadOnlySpan<char> source)
    {
        int length = 0;
        bool prevIsSpace = false;
        foreach (char ch in source)
        {
            bool isSpace = char.IsWhiteSpace(ch);
            // A char is counted unless it is whitespace right after other whitespace, so each run
            // of whitespace counts as one char.
            if (!isSpace || !prevIsSpace)
            {
                length++;
            }

            prevIsSpace = isSpace;
        }

        return length;
    }

    private static int GetTransliteratedLength(ReadOnlySpan<char> source)
    {
        int length = 0;
        for (int i = 0; i < source.Length; i++)
        {
            // Output length must match exactly what MemoryExtensions.Transliterate writes, because
            // string.Create allocates it up front; characters with no transliteration count as one
            // char.
            length += MemoryExtensions.GetTransliteration(source[i])?.Length ?? 1;

            switch (source[i])
            {
                // Skip the short i that follows the yery.
                case 'Ы' or 'ы' when i + 1 < source.Length && source[i + 1] is 'Й' or 'й':
                    i++;
                    break;
            }
        }

        return length;
    }
}
