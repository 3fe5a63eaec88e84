using Backyard.Extensions.Enumerators;

namespace Backyard.Extensions;

/// <summary>
/// MemoryExtensions.
/// </summary>
public static class MemoryExtensions
{
    /// <summary>
    /// Capitalize.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="destination">The destination.</param>
    public static void Capitalize(this ReadOnlySpan<char> source, Span<char> destination)
    {
        if (source.IsEmpty)
            return;

        source.CopyTo(destination);
        destination[0] = char.ToUpperInvariant(destination[0]);
    }

    /// <summary>
    /// Decapitalize.
    /// </summary>
    /// <param name="source">The source.</param>
    /// <param name="destination">The destination.</param>
    public static void Decapitalize(this ReadOnlySpan<char> source, Span<char> destination)
    {
        if (source.IsEmpty)
            return;
        
        source.CopyTo(destination);
        destination[0] = char.ToLowerInvariant(destination[0]);
    }
    
    public static void CopyTo(this ReadOnlySpan<char> source, Span<char> destination, bool capitalize)
    {
        if (capitalize)
        {
            Capitalize(source, destination);
            return;
        }
        
        source.CopyTo(destination);
    }

    public static int CollapseWhitespaces(this ReadOnlySpan<char> source, Span<char> destination)
    {
        var index = 0;
        var lastSpace = false;
        foreach (var ch in source.Trim())
        {
            var isWhitespace = char.IsWhiteSpace(ch);
            if (!(isWhitespace && lastSpace))
            {
                if (index >= destination.Length)
                    return index;

                destination[index++] = isWhitespace ? ' ' : ch;
            }
            lastSpace = isWhitespace;
        }

        return index;
    }
    
    public static int Transliterate(this ReadOnlySpan<char> source, Span<char> destination)
    {
        var offset = 0;
        for (var i = 0; i < source.Length; i++)
        {
            var ch = source[i];
            var t = GetTransliteration(ch);

            if (t is null)
            {
                destination[offset++] = ch;
            }
            else
            {
                t.CopyTo(destination[offset..], char.IsUpper(ch));
                offset += t.Length;
            }

            if (ch is 'Ы' or 'ы' && i + 1 < source.Length && source[i + 1] is 'Й' or 'й')
                i++;
        }

        return offset;
    }

    /// <summary>
    /// Cartesian Product of two sequences.
    /// </summary>
    /// <param name="first">First collection.</param>
    /// <param name="second">Second collection.</param>
    /// <typeparam name="T1">Type of first element in discrete pair.</typeparam>
    /// <typeparam name="T2">Type of second element in discrete pair.</typeparam>
    /// <returns>Product enumerator.</returns>
    public static ProductEnumerator<T1, T2> Product<T1, T2>(this ReadOnlySpan<T1> first, ReadOnlySpan<T2> second)
        => new(first, second);

    /// <summary>
    /// Generates all combinations of values in a sequence and takes them with limit.
    /// </summary>
    /// <param name="source">Collection to operate.</param>
    /// <param name="r">Combination group size.</param>
    /// <typeparam name="T">Type of elements.</typeparam>
    public static CombinationsEnumerator<T> Combinations<T>(this ReadOnlySpan<T> source, int r)
        => new(source, r);

    /// <summary>
    /// Generates all combinations of values in a sequence with replacement and takes them with limit.
    /// </summary>
    /// <param name="source">Collection to operate.</param>
    /// <param name="r">Combination group size.</param>
    /// <typeparam name="T">Type of elements.</typeparam>
    public static CombinationsWithReplacementEnumerator<T> CombinationsWithReplacement<T>(this ReadOnlySpan<T> source, int r) 
        => new(source, r);

    /// <summary>
    /// Fills the span with start, start + step, start + 2 * step, ...
    /// </summary>
    internal static void FillSequence(Span<int> destination, int start, int step)
    {
        for (var i = 0; i < destination.Length; i++)
            destination[i] = start + i * step;
    }

    internal static int Separate(this ReadOnlySpan<char> input, int partLength, ReadOnlySpan<char> separator, Span<char> destination)
    {
        if (input.IsEmpty || separator.IsEmpty || partLength >= input.Length)
            return CopyInto(input, destination);
        
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(partLength);
        var written = 0;
        while (input.Length > partLength)
        {
            written += CopyInto(input[..partLength], destination, written);
            written += CopyInto(separator, destination, written);
            input = input[partLength..];
        }

        if (!input.IsEmpty)
            written += CopyInto(input, destination, written);

        return written;
    }
    
    internal static string GetTransliteration(char character) => char.ToLowerInvariant(character) switch
    {
        'а' => "a",
        'б' => "b",
        'в' => "v",
        'г' => "g",
        'д' => "d",
        'е' or 'ё' => "e",
        'ж' => "zh",
        'з' => "z",
        'и' or 'й' => "i",
        'к' => "k",
        'л' => "l",
        'м' => "m",
        'н' => "n",
        'о' => "o",
        'п' => "p",
        'р' => "r",
        'с' => "s",
        'т' => "t",
        'у' => "u",
        'ф' => "f",
        'х' => "kh",
        'ц' => "ts",
        'ч' => "ch",
        'ш' => "sh",
        'щ' => "shch",
        'ы' => "y",
        'ъ' or 'ь' => "",
        'э' => "e",
        'ю' => "iu",
        'я' => "ia",
        _ => null
    };

    internal static int CopyInto(ReadOnlySpan<char> src, Span<char> dest, int offset = 0)
    {
        src.CopyTo(dest[offset..]);
        return src.Length;
    }
}
