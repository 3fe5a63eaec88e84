using System;
using System.Buffers;

namespace Backyard.Extensions;

/// <summary>
/// Provides high-performance methods on masking sensitive data using zero-allocation span processing.
/// </summary>
public static class DataMasker
{
    /// <summary>
    /// Masks a specific range of characters within the string with a given <paramref name="maskChar"/> or optionally preserves whitespaces.
    /// </summary>
    /// <param name="source">Source string.</param>
    /// <param name="range">Range of characters to be masked.</param>
    /// <param name="maskChar">Mask character to use.</param>
    /// <param name="preserveWhitespaces">Indicates whether to preserve spaces as-is.</param>
    /// <returns>Masked string.</returns>
    public static string Mask(string source, Range range, char maskChar = '*', bool preserveWhitespaces = true)
    {
        ArgumentNullException.ThrowIfNull(source);

        if (source.Length is 0)
            return string.Empty;

        var (_, length) = range.GetOffsetAndLength(source.Length);

        // The mask length equals the range length, so the result keeps the source length and each
        // masked character keeps its position.
        return MaskCore(source, range, length, (maskChar, preserveWhitespaces),
            static (from, to, ctx) => Mask(from, to, ctx.maskChar, ctx.preserveWhitespaces));
    }

    /// <summary>
    /// Masks a specific range of characters within the string with a given <paramref name="maskChar"/> while preserving character from <paramref name="preserveChars"/>.
    /// </summary>
    /// <param name="source">Source string.</param>
    /// <param name="range">Range of characters to be masked.</param>
    /// <param name="preserveChars">Specified symbols that should be preserved.</param>
    /// <param name="maskChar">Mask character to use.</param>
    /// <returns>Masked string.</returns>
    public static string Mask(string source, Range range, SearchValues<char> preserveChars, char maskChar = '*')
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentNullException.ThrowIfNull(preserveChars);

        if (source.Length is 0)
            return string.Empty;

        var (_, length) = range.GetOffsetAndLength(source.Length);

        return MaskCore(source, range, length, (maskChar, preserveChars),
            static (from, to, ctx) => Mask(from, to, ctx.maskChar, ctx.preserveChars));
    }

    /// <summary>
    /// Masks a specific range of characters within the string with a given <paramref name="maskChar"/> repeated <paramref name="maskLength"/> times.
    /// </summary>
    /// <param name="source">Source string.</param>
    /// <param name="range">Range of characters to be masked.</param>
    /// <param name="maskLength">Mask length.</param>
    /// <param name="maskChar">Mask character to use.</param>
    /// <returns>Masked string.</returns>
    public static string Mask(string source, Range range, int maskLength, char maskChar = '*')
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(maskLength);

        if (source.Length is 0)
            return string.Empty;

        // The whole range becomes exactly maskLength characters whatever the range length was,
        // which hides how long the masked part was.
        return MaskCore(source, range, maskLength, maskChar,
            static (_, to, ctx) => to.Fill(ctx));
    }

    /// <summary>
    /// Masks a specific range of characters within the string with a given <paramref name="maskValue"/> symbols.
    /// </summary>
    /// <param name="source">Source string.</param>
    /// <param name="range">Range of characters to be masked.</param>
    /// <param name="maskValue">Mask symbols that will be copied into masked buffer.</param>
    /// <returns>Masked string.</returns>
    public static string Mask(string source, Range range, string maskValue)
    {
        ArgumentNullException.ThrowIfNull(source);
        ArgumentException.ThrowIfNullOrEmpty(maskValue);

        if (source.Length is 0)
            return string.Empty;

        // The range is replaced by the whole maskValue, so the result length depends on
        // maskValue.Length, not on the range.
        return MaskCore(source, range, maskValue.Length, maskValue,
            static (_, to, ctx) => ctx.AsSpan().CopyTo(to));
    }

    /// <summary>
    /// Masks email address.
    /// </summary>
    /// <param name="email">Email address value.</param>
    /// <param name="maskChar">Mask character to use.</param>
    /// <param name="maskLength">Mask length.</param>
    /// <returns>Masked email address value.</returns>
    public static string MaskEmail(string email, char maskChar = '*', int? maskLength = null)
    {
        ArgumentNullException.ThrowIfNull(email);

        if (email.Length is 0)
            return string.Empty;

        // Only the first '@' counts as the boundary between the local part and the domain.
        var index = email.IndexOf('@');

        // With no '@' (-1) or a leading '@' (0), the whole value is masked, domain included.
        return index switch
        {
            <= 0 => maskLength.HasValue
                ? Mask(email, Range.All, maskLength.Value, maskChar)
                : Mask(email, Range.All, maskChar, false),

            <= 2 => maskLength.HasValue
                ? Mask(email, 1..index, maskLength.Value, maskChar)
                : Mask(email, 1..index, maskChar, false),

            _ => maskLength.HasValue
                ? Mask(email, 1..^(email.Length - index + 1), maskLength.Value, maskChar)
                : Mask(email, 1..^(email.Length - index + 1), maskChar, false)
        };
    }

    /// <summary>
    /// Masks phone number digits, keeping the leading ones and, for longer numbers, the trailing ones.
    /// </summary>
    /// <param name="phone">Phone value.</param>
    /// <param name="maskChar">Mask character.</param>
    /// <returns>Masked value.</returns>
    public static string MaskPhone(string phone, char maskChar = '*')
    {
        ArgumentNullException.ThrowIfNull(phone);

        if (phone.Length is 0)
            return string.Empty;

        // Digit positions are recorded in order. Only the first foundCount slots are meaningful.
        Span<int> indices = new int[phone.Length];
        var foundCount = 0;
        for (var i = 0; i < phone.Length; i++)
            if (char.IsAsciiDigit(phone[i]))
                indices[foundCount++] = i;

        // With up to seven digits, the first two digits stay visible. Longer numbers keep the
        // first four and the last two, because the range end indices[foundCount - 2] is exclusive.
        // Spaces, '-', '(' and ')' inside the range are kept, so the layout survives.
        // With fewer than two digits, the whole value is masked.
        return foundCount < 2
            ? Mask(phone, Range.All, PhoneSymbols, maskChar)
            : foundCount <= 7
            ? Mask(phone, (indices[1] + 1).., PhoneSymbols, maskChar)
            : Mask(phone, indices[4]..indices[foundCount - 2], PhoneSymbols, maskChar);
    }

    /// <summary>
    /// Masks login value.
    /// </summary>
    /// <param name="login">Login value.</param>
    /// <param name="maskChar">Mask symbol to use.</param>
    /// <param name="maskLength">Multiply mask symbol N times.</param>
    /// <param name="maskDomain">Indicates whether to mask also login domain value before \ symbol.</param>
    /// <returns>Masked login.</returns>
    public static string MaskLogin(string login, char maskChar = '*', int? maskLength = null, bool maskDomain = false)
    {
        ArgumentNullException.ThrowIfNull(login);

        if (login.Length is 0)
            return string.Empty;

        // A backslash takes precedence as the domain separator. '/' is only looked for when there
        // is no backslash.
        var index = login.IndexOf('\\');
        if (index < 0)
            index = login.IndexOf('/');

        // The domain is skipped only when a separator exists, is not the last character, and
        // maskDomain is false. Otherwise masking starts from the beginning of the value.
        var offset = index >= 0 && index < login.Length - 1 && !maskDomain ? index + 1 : 0;
        var range = login.Length - offset;

        // The visible part grows with the length after offset. Up to 2 characters keeps the first
        // one, up to 4 keeps the first and last, and longer values keep two at each end.
        return range switch
        {
            <= 2 => maskLength.HasValue
                ? Mask(login, (offset + 1).., maskLength.Value, maskChar)
                : Mask(login, (offset + 1).., maskChar, false),

            <= 4 => maskLength.HasValue
                ? Mask(login, (offset + 1)..^1, maskLength.Value, maskChar)
                : Mask(login, (offset + 1)..^1, maskChar, false),

            _ => maskLength.HasValue
                ? Mask(login, (offset + 2)..^2, maskLength.Value, maskChar)
                : Mask(login, (offset + 2)..^2, maskChar, false)
        };
    }

    /// <summary>
    /// Masks guid hex symbols.
    /// </summary>
    /// <param name="guid">Guid value.</param>
    /// <param name="maskChar">Mask character.</param>
    /// <returns>Masked guid.</returns>
    public static string MaskGuid(Guid guid, char maskChar = '*')
    {
        // Format "N" writes exactly 32 hex digits with no separators, which matches the buffer
        // size.
        return string.Create(32, (guid, maskChar), static (buffer, st) =>
        {
            var (g, c) = st;
            g.TryFormat(buffer, out _, "N");
            // Only the first four hex digits stay visible.
            buffer[4..].Fill(c);
        });
    }

    private static readonly SearchValues<char> PhoneSymbols = SearchValues.Create(" -()");

    private static void Mask(ReadOnlySpan<char> source, Span<char> destination, char maskChar,
        bool preserveWhitespaces = true)
    {
        if (!preserveWhitespaces)
        {
            // The source and destination lengths are equal here, so the slice fills the whole mask
            // area.
            destination[..source.Length].Fill(maskChar);
            return;
        }

        // Only whitespace passes through. Every other character becomes maskChar.
        for (var i = 0; i < source.Length; i++)
            destination[i] = char.IsWhiteSpace(source[i]) ? source[i] : maskChar;
    }

    private static void Mask(ReadOnlySpan<char> source, Span<char> destination, char maskChar,
        SearchValues<char> preserveChars)
    {
        for (var i = 0; i < source.Length; i++)
            destination[i] = preserveChars.Contains(source[i])
                ? source[i]
                : maskChar;
    }

    private static string MaskCore<TContext>
    (
        string source,
        Range range,
        int maskLength,
        TContext context,
        MaskAction<char, TContext> maskAction
    )
    {
        // Everything before offset is copied as is, the range is swapped for maskLength
        // characters, and the rest follows. So the result can be shorter or longer than the
        // source.
        var (offset, length) = range.GetOffsetAndLength(source.Length);

        // The result length is source.Length - length + maskLength. For "abcdef" with range 1..4
        // (offset 1, length 3) and maskLength 2, the result has 6 - 3 + 2 = 5 characters.
        return string.Create(source.Length - length + maskLength,
            (source, offset, length, maskLength, context, maskAction),
            static (buffer, st) =>
            {
                var (source, offset, length, maskLength, context, maskAction) = st;
                var from = source.AsSpan();

                from[..offset].CopyTo(buffer[..offset]);
                maskAction(from.Slice(offset, length), buffer.Slice(offset, maskLength), context);
                // The tail starts at offset + maskLength in the buffer, not at offset + length, so
                // it shifts by maskLength - length.
                from[(offset + length)..].CopyTo(buffer[(offset + maskLength)..]);
            });
    }

    private delegate void MaskAction<T, in TState>(
        ReadOnlySpan<T> from,
        Span<T> to,
        TState state
    );
}
