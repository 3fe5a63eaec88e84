/*
 * Reads a stream through to its end into a byte array.
 */
using System.IO;
using System.Threading.Tasks;

namespace Portal.ClientEx.Common.Extensions
{
    public static class StreamHelpers
    {
        public static async Task<byte[]> ReadContentAsync(this Stream stream)
        {
            // A MemoryStream is copied with ToArray and not read, so its whole content is returned
            // regardless of its current position.
            var memory = stream as MemoryStream;
            if (memory != null)
                return memory.ToArray();

            // Copies in 81920-byte chunks until a read returns zero.
            var buffer = new byte[81920];
            memory = new MemoryStream(buffer.Length);
            int bytesRead;
            while((bytesRead = await stream.ReadAsync(buffer, 0, buffer.Length).ConfigureAwait(false)) > 0)
            {
                memory.Write(buffer, 0, bytesRead);
            }
            return memory.ToArray();
        }
    }
}
