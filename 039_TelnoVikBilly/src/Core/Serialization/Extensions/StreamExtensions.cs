/*
 * Moves bytes and text between arrays and streams. Whole-stream reads copy in 1024-byte chunks,
 * writes skip null or empty input, strings are written through a chosen encoding or UTF-8 without
 * a byte order mark, and exact-length reads throw UnexpectedStreamEndException when the stream
 * runs out.
 */
using System.IO;
using System.Text;
using System.Threading.Tasks;

namespace TelnoVik.Billy.Core.Serialization.Extensions
{
    internal static class StreamExtensions
    {
        public static Stream ToStream(this byte[] bytes)
        {
            // Wraps the array in a read-only stream without copying it; the final true lets
            // GetBuffer be called on the result.
            return new MemoryStream(bytes, 0, bytes.Length, false, true);
        }

        public static byte[] ReadToEnd(this Stream stream, int capacity = 0)
        {
            var @byte = new byte[1024];
            // capacity only presizes the buffer; the loop ends on the first Read that returns 0,
            // after a zero-length write that adds nothing.
            var memoryStream = new MemoryStream(capacity);
            int size;
            do
            {
                size = stream.Read(@byte, 0, 1024);
                memoryStream.Write(@byte, 0, size);
            } while(size > 0);
            return memoryStream.ToArray();
        }

        public static async Task<byte[]> ReadToEndAsync(this Stream stream, int capacity = 0)
        {
            var buffer = new byte[1024];
            var result = new MemoryStream(capacity);
            int size;
            do
            {
                size = await stream.ReadAsync(buffer, 0, 1024).ConfigureAwait(false);
                await result.WriteAsync(buffer, 0, size).ConfigureAwait(false);
            } while(size > 0);
            return result.ToArray();
        }

        public static void WriteBytes(this Stream stream, byte[] bytes)
        {
            // Null or empty arrays write nothing, so callers can pass either one without checking
            // first.
            if(bytes != null && bytes.Length > 0)
                stream.Write(bytes, 0, bytes.Length);
        }

        public static async Task WriteBytesAsync(this Stream stream, byte[] bytes)
        {
            if(bytes != null && bytes.Length > 0)
                await stream.WriteAsync(bytes, 0, bytes.Length).ConfigureAwait(false);
        }

        public static void WriteString(this Stream stream, string str, Encoding encoding)
        {
            stream.WriteBytes(encoding.GetBytes(str));
        }

        public static void WriteUTF8String(this Stream stream, string str)
        {
            stream.WriteString(str, utf8);
        }

        public static byte[] ReadBytes(this Stream stream, int dataSize)
        {
            var bytes = new byte[dataSize];
            // A single Read may return fewer bytes than requested even before the end, so reads
            // repeat until the block is full or the stream ends.
            var readed = 0;
            int size;
            // Example: with dataSize 10 and 6 bytes left, six bytes are read, the next Read
            // returns 0, and the mismatch below throws; a dataSize of 0 returns an empty array
            // without reading.
            while(readed < dataSize && (size = stream.Read(bytes, readed, dataSize - readed)) > 0)
                readed += size;
            if(readed != dataSize)
                throw new UnexpectedStreamEndException($"Unexpected stream end. expected read {dataSize} bytes, but was {readed} bytes");
            return bytes;
        }

        /// <summary>
        /// Passing false means the encoding reports no byte order mark preamble.
        /// </summary>
        private static readonly Encoding utf8 = new UTF8Encoding(false);
    }

    internal class UnexpectedStreamEndException : System.Exception
    {
        public UnexpectedStreamEndException(string message) : base(message)
        {
        }
    }
}
