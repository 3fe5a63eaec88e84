using System.Buffers;
using System.Buffers.Text;

namespace Backyard.Extensions;

/// <summary>
/// Provides the extended base64 methods for of <see cref="Base64"/>.
/// </summary>
public static class Base64Helper
{
    private static ReadOnlySpan<byte> LineBreakUtf8 => "\r\n"u8;

    /// <summary>
    /// Gets the maximum length, in bytes, of the result if you were to encode binary data within a byte span of size "length", formatted with line breaks.
    /// </summary>
    /// <param name="inputLength">The input length.</param>
    /// <param name="utf8LineLength">The UTF-8 line length.</param>
    /// <returns>The length of encoded UTF-8 bytes with line breaks.</returns>
    /// <exception cref="ArgumentOutOfRangeException">
    /// <paramref name="inputLength"/> is negative.
    /// Длина строки <paramref name="utf8LineLength"/> is negative.
    /// </exception>
    public static int GetMaxEncodedToUtf8Length(int inputLength, int utf8LineLength)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(inputLength);
        // The line length must be 0, meaning no breaks, or a multiple of 4, so every full line
        // holds whole base64 quanta.
        ValidateUtf8LineLength(utf8LineLength);

        return StringExtensions.GetSeparationOutputLength(
            Base64.GetMaxEncodedToUtf8Length(inputLength),
            utf8LineLength,
            LineBreakUtf8.Length);
    }

    /// <summary>
    /// Encodes the span of binary data into UTF-8 encoded text represented as base 64 with optional line breaks.
    /// </summary>
    /// <param name="bytes">The binary data to encode.</param>
    /// <param name="utf8">The output.</param>
    /// <param name="bytesConsumed">The amount of binary data that was consumed to create the encoded output.</param>
    /// <param name="bytesWritten">The amount of UTF-8 encoded text produced.</param>
    /// <param name="utf8LineLength">The UTF-8 line length.</param>
    /// <param name="isFinalBlock"><see langword="true"/> to treat the remaining data in bytes as the final input data; <see langword="false"/> if a method should leave any trailing bytes at the end unprocessed and return <see cref="OperationStatus.NeedMoreData"/>.</param>
    /// <returns><see cref="OperationStatus.Done"/> on success.</returns>
    /// <exception cref="ArgumentOutOfRangeException">
    /// Длина строки <paramref name="utf8LineLength"/> is negative or is not a multiply of four.
    /// </exception>
    public static OperationStatus EncodeToUtf8(
        ReadOnlySpan<byte> bytes,
        Span<byte> utf8,
        out int bytesConsumed,
        out int bytesWritten,
        int utf8LineLength,
        bool isFinalBlock = true)
    {
        ValidateUtf8LineLength(utf8LineLength);

        // Raw bytes per full line. For example, 76 chars gives 57 bytes and 4 chars gives 3 bytes.
        // Because this is a multiple of 3, full lines never get padding. A value of 0 means no
        // line breaks.
        int maxDataPart = Base64.GetMaxDecodedFromUtf8Length(utf8LineLength);
        if (maxDataPart == 0)
            return Base64.EncodeToUtf8(bytes, utf8, out bytesConsumed, out bytesWritten, isFinalBlock);

        bytesWritten = 0;
        bytesConsumed = 0;

        // Each iteration encodes exactly one full line, then appends CRLF. The last part, which
        // may be a full line or shorter, gets no trailing break.
        while (bytes.Length - bytesConsumed > maxDataPart)
        {
            // Slicing to bytesConsumed + maxDataPart stops the encoder at the end of the line.
            // isFinal is false because more data follows.
            var status = EncodeOnePart(bytes.Slice(0, bytesConsumed + maxDataPart), utf8, ref bytesConsumed, ref bytesWritten, isFinal: false);
            if (status != OperationStatus.Done)
                return status;

            // Checked before copying, so a short destination returns a status instead of throwing.
            if (utf8.Length - bytesWritten < LineBreakUtf8.Length)
                return OperationStatus.DestinationTooSmall;

            LineBreakUtf8.CopyTo(utf8.Slice(bytesWritten));
            bytesWritten += LineBreakUtf8.Length;
        }

        return EncodeOnePart(bytes, utf8, ref bytesConsumed, ref bytesWritten, isFinal: isFinalBlock);
    }

    /// <summary>
    /// Encodes the span of UTF-8 data into UTF-8 encoded text represented as base 64 with optional line breaks size.
    /// </summary>
    /// <param name="buffer">The bytes to encode.</param>
    /// <param name="dataLength">The data length of bytes to encode.</param>
    /// <param name="bytesWritten">When this method returns, contains the number of bytes written into the buffer.</param>
    /// <param name="utf8LineLength">The UTF-8 line length.</param>
    /// <returns><see cref="OperationStatus.Done"/> on success.</returns>
    /// <exception cref="ArgumentOutOfRangeException">
    /// <paramref name="dataLength"/> is negative or greater than the size of <paramref name="buffer"/>.
    /// Длина строки <paramref name="utf8LineLength"/> is negative or is not a multiply of four.
    /// </exception>
    public static OperationStatus EncodeToUtf8InPlace(
        Span<byte> buffer,
        int dataLength,
        out int bytesWritten,
        int utf8LineLength)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(dataLength);
        ArgumentOutOfRangeException.ThrowIfGreaterThan(dataLength, buffer.Length);
        ValidateUtf8LineLength(utf8LineLength);

        // The size check includes the line breaks. They are inserted into the same buffer after
        // encoding, so the buffer must hold the expanded length up front.
        if (StringExtensions.GetSeparationOutputLength(
                Base64.GetMaxEncodedToUtf8Length(dataLength), utf8LineLength, LineBreakUtf8.Length) > buffer.Length)
        {
            bytesWritten = 0;

            return OperationStatus.DestinationTooSmall;
        }

        var status = Base64.EncodeToUtf8InPlace(buffer, dataLength, out bytesWritten);

        if (utf8LineLength == 0 || status != OperationStatus.Done)
            return status;

        var position = 0;
        // Position 0: the output starts a fresh line.
        bytesWritten = InsertLineBreaks(buffer, bytesWritten, utf8LineLength, ref position);

        return OperationStatus.Done;
    }

    /// <summary>
    /// Asynchronously encodes binary data within a stream to UTF-8 bytes as base64 with optional line breaks into the destination stream.
    /// </summary>
    /// <param name="data">The stream containing the input data.</param>
    /// <param name="destination">The stream to which the base64 UTF-8 bytes are written.</param>
    /// <param name="utf8LineLength">The UTF-8 line length.</param>
    /// <param name="ct">The cancellation token.</param>
    /// <returns><see cref="ValueTask"/>.</returns>
    /// <exception cref="ArgumentOutOfRangeException">
    /// Длина строки <paramref name="utf8LineLength"/> is negative or is not a multiply of four.
    /// </exception>
    public static ValueTask EncodeToUtf8(
        Stream data,
        Stream destination,
        int utf8LineLength = 0,
        CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(data);
        ArgumentNullException.ThrowIfNull(destination);
        ValidateUtf8LineLength(utf8LineLength);

        return EncodeToUtf8Core(data, utf8LineLength, destination.WriteAsync, ct);
    }

    /// <summary>
    /// Asynchronously encodes binary data within a stream to UTF-8 bytes as base64 with optional line breaks into a writer.
    /// </summary>
    /// <param name="writer">The writer to which the base64 UTF-8 bytes are written.</param>
    /// <param name="data">The stream containing the input data.</param>
    /// <param name="utf8LineLength">The UTF-8 line length.</param>
    /// <param name="ct">The cancellation token.</param>
    /// <returns><see cref="ValueTask"/>.</returns>
    /// <exception cref="ArgumentOutOfRangeException">
    /// Длина строки <paramref name="utf8LineLength"/> is negative or is not a multiply of four.
    /// </exception>
    public static ValueTask EncodeToUtf8(
        IBufferWriter<byte> writer,
        Stream data,
        int utf8LineLength = 0,
        CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(writer);
        ArgumentNullException.ThrowIfNull(data);
        ValidateUtf8LineLength(utf8LineLength);

        return EncodeToUtf8Core(data, utf8LineLength, (encoded, token) =>
        {
            token.ThrowIfCancellationRequested();

            encoded.Span.CopyTo(writer.GetSpan(encoded.Length));
            writer.Advance(encoded.Length);

            return ValueTask.CompletedTask;
        }, ct);
    }

    /// <summary>
    /// Encodes binary data within a memory area to UTF-8 bytes as base64 with optional line breaks into the <see cref="IBufferWriter{T}"/>.
    /// </summary>
    /// <param name="writer">The writer to which the base64 UTF-8 bytes are written.</param>
    /// <param name="data">The input data.</param>
    /// <param name="utf8LineLength">The UTF-8 line length.</param>
    /// <exception cref="ArgumentOutOfRangeException">
    /// Длина строки <paramref name="utf8LineLength"/> is negative or is not a multiply of four.
    /// </exception>
    public static void EncodeToUtf8(IBufferWriter<byte> writer, ReadOnlySpan<byte> data, int utf8LineLength = 0)
    {
        ArgumentNullException.ThrowIfNull(writer);

        ValidateUtf8LineLength(utf8LineLength);

        var sizeForBase64 = GetMaxEncodedToUtf8Length(data.Length, utf8LineLength);

        // The span requested already covers the worst case with breaks, so anything short of a
        // full Done result is an error.
        var status = EncodeToUtf8(data, writer.GetSpan(sizeForBase64), out int consumed, out int written, utf8LineLength);

        if (status != OperationStatus.Done || consumed != data.Length)
            throw new InvalidOperationException($"Не удалось закодировать данные в base64: {status}");

        writer.Advance(written);
    }

    private static async ValueTask EncodeToUtf8Core(
        Stream data,
        int utf8LineLength,
        Func<ReadOnlyMemory<byte>, CancellationToken, ValueTask> writeAsync,
        CancellationToken ct)
    {
        // 3072 raw bytes encode to exactly 4096 chars.
        const int bufferSize = 3072; // number divisible by 3, so the base64 encoding will not add any padding bytes to this chunk.

        int maxEncodedLength = Base64.GetMaxEncodedToUtf8Length(bufferSize);

        int writeBufferLength = maxEncodedLength;
        if (utf8LineLength > 0)
        {
            // This is an upper bound on breaks for one chunk. For example, with 4096 chars and a
            // line length of 76, the count is 1 + 4095/76 = 54 breaks, which adds 108 bytes.
            int linesCount = 1 + ((maxEncodedLength - 1) / utf8LineLength); // how many line breaks we need
            writeBufferLength += linesCount * LineBreakUtf8.Length;
        }

        byte[] readBuffer = ArrayPool<byte>.Shared.Rent(bufferSize);
        byte[] writeBuffer = ArrayPool<byte>.Shared.Rent(writeBufferLength);
        // Carried across chunks, so lines keep a constant length even when a line spans two reads.
        int linePosition = 0;

        try
        {
            int buffered = 0; // how many bytes are currently buffered. The buffer may contain remainder of the previous iteration.

            while (true)
            {
                int bytesRead = await data.ReadAsync(readBuffer.AsMemory(buffered, bufferSize - buffered), ct).ConfigureAwait(false);
                if (bytesRead == 0)
                    break;

                buffered += bytesRead;
                // Only whole 3-byte groups are encoded mid-stream. The remaining 0 to 2 bytes are
                // kept for the next read, so no padding appears mid-output.
                int toEncode = buffered - (buffered % 3); // can't encode less than 3 bytes unless we are at the end

                // If there's something to do
                if (toEncode > 0)
                {
                    var status = Base64.EncodeToUtf8(readBuffer.AsSpan(0, toEncode), writeBuffer, out int consumed, out int encodedLength, false);
                    HandleEncodeStatus(status, consumed, toEncode);

                    await SaveEncodedToFileAsync(encodedLength).ConfigureAwait(false);

                    // Some bytes remains at the end of the buffer because they didn't take part in this iteration. We can slide them to the start of the buffer.
                    buffered -= consumed;
                    // The leftover bytes move to the front, so the next read appends after them.
                    if (buffered > 0)
                        readBuffer.AsSpan(consumed, buffered).CopyTo(readBuffer);
                }
            }

            // At end of stream the remainder, 1 or 2 bytes, is encoded as the final block, and
            // padding goes here.
            if (buffered > 0)
            {
                var status = Base64.EncodeToUtf8(readBuffer.AsSpan(0, buffered), writeBuffer, out int consumed, out int encodedLength);
                HandleEncodeStatus(status, consumed, buffered);

                await SaveEncodedToFileAsync(encodedLength).ConfigureAwait(false);
            }
        }
        finally
        {
            ArrayPool<byte>.Shared.Return(readBuffer, clearArray: false);
            ArrayPool<byte>.Shared.Return(writeBuffer, clearArray: false);
        }

        async ValueTask SaveEncodedToFileAsync(int encodedLength)
        {
            int encodedLengthWithLineBreaks = utf8LineLength == 0 ? encodedLength : InsertLineBreaks(writeBuffer, encodedLength, utf8LineLength, ref linePosition);

            await writeAsync(writeBuffer.AsMemory(0, encodedLengthWithLineBreaks), ct).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Expands encoded data in place by inserting CRLF. linePosition is how many chars the current
    /// output line already has. It is updated to the length of the last line written. A full
    /// previous line counts as having no room, so its break comes first.
    /// </summary>
    private static int InsertLineBreaks(
        Span<byte> buffer,
        int encodedLength,
        int lineLength,
        ref int linePosition)
    {
        if (encodedLength == 0)
            return 0;

        int remainingSpaceInPreviousLine = linePosition == lineLength ? 0 : lineLength - linePosition;

        if (encodedLength <= remainingSpaceInPreviousLine)
        {
            linePosition += encodedLength;
            return encodedLength;
        }

        // Example: with lineLength 8, linePosition 0 and 20 chars, there are 8 chars of room, then
        // 1 + 11/8 = 2 breaks. The result is 24 bytes and linePosition ends at 4.
        int newLinesCount = 1 + (encodedLength - remainingSpaceInPreviousLine - 1) / lineLength;
        int resultLength = encodedLength + (newLinesCount * LineBreakUtf8.Length);

        int readPos = encodedLength;
        int writePos = resultLength;
        // Start of the last line segment. Segments are moved from the end backwards, so no source
        // byte is overwritten before it is copied.
        int copyStart = remainingSpaceInPreviousLine + (newLinesCount - 1) * lineLength;
        linePosition = encodedLength - copyStart;

        while (newLinesCount > 0)
        {
            int bytesToCopy = readPos - copyStart;
            writePos -= bytesToCopy;
            buffer.Slice(copyStart, bytesToCopy).CopyTo(buffer.Slice(writePos));
            writePos -= LineBreakUtf8.Length;
            LineBreakUtf8.CopyTo(buffer.Slice(writePos));
            readPos = copyStart;
            copyStart -= lineLength;
            newLinesCount--;
        }

        return resultLength;
    }

    private static void ValidateUtf8LineLength(int utf8LineLength)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(utf8LineLength);

        // Multiples of 4 keep every line boundary on a base64 quantum boundary.
        if (utf8LineLength % 4 != 0)
            throw new ArgumentOutOfRangeException(nameof(utf8LineLength), utf8LineLength, "Длина строки base64 должна быть равна 0 или быть кратна 4");
    }

    private static OperationStatus EncodeOnePart(
        ReadOnlySpan<byte> bytes,
        Span<byte> utf8,
        ref int bytesConsumed,
        ref int bytesWritten,
        bool isFinal)
    {
        // bytesConsumed and bytesWritten are running totals. The slices resume where the previous
        // part stopped.
        var status = Base64.EncodeToUtf8(bytes.Slice(bytesConsumed), utf8.Slice(bytesWritten), out int consumed, out int written, isFinal);

        bytesConsumed += consumed;
        bytesWritten += written;

        return status;
    }

    private static void HandleEncodeStatus(OperationStatus status, int consumed, int expectedConsumed)
    {
        if (status != OperationStatus.Done || consumed != expectedConsumed)
            throw new InvalidOperationException($"Не удалось закодировать данные в base64: {status}");
    }
}
