using System.IO;
using System.Threading.Tasks;

namespace Drive.Common.Utils.Streams
{
    public static class StreamExtensions
    {
        /// <summary>
        /// Fills buffer from offset up to length, stopping early only at the end of the stream; returns the bytes read.
        /// </summary>
        public static async Task<int> ReadContentAsync(this Stream stream, byte[] buffer, int length, int offset)
        {
            var total = 0;
            int read;
            while (offset + total < length && (read = await stream.ReadAsync(buffer, offset + total, length - offset - total).ConfigureAwait(false)) > 0)
                total += read;
            return total;
        }
    }
}
