using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Portal.ClientEx.Common.Extensions
{
    /// <summary>
    /// Read-only, forward-only stream that reads its source streams one after another as if they
    /// were a single stream.
    /// </summary>
    public class StreamUnion : Stream
    {
        private readonly IEnumerator streamEnumerator;
        private Stream currentStream;

        public StreamUnion(params Stream[] streams)
        {
            // At least two streams are required; a null array throws before this check can run.
            if (streams.Length < 2)
                throw new ArgumentException("streams");

            // Length is only known when every source can seek and reports a positive length; otherwise
            // it stays zero. For example, lengths 3 and 5 give 8.
            if (streams.All(x => x.CanSeek && x.Length > 0))
                Length = streams.Sum(x => x.Length);
            
            streamEnumerator = streams.GetEnumerator();
            // Positions on the first stream so Read can start without a null check.
            streamEnumerator.MoveNext();
            currentStream = streamEnumerator.Current as Stream;
        }

        public override bool CanRead { get; } = true;
        public override bool CanSeek { get; } = false;
        public override bool CanWrite { get; } = false;
        public override long Length { get; }
        /// <summary>
        /// Position is a plain settable property and is never advanced by Read.
        /// </summary>
        public override long Position { get; set; }

        public override void Flush()
        {
            throw new NotSupportedException();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            var bytesRead = 0;
                
            // Keeps reading until the requested count is filled or the last stream runs dry.
            while (bytesRead < count)
            {
                var bytesNeeds = count - bytesRead;
                var currentReadBytes = currentStream.Read(buffer, offset + bytesRead, count - bytesRead);
                bytesRead += currentReadBytes;

                // Any bytes read mean the current stream may hold more, so reading stays on it until
                // the request is satisfied and the loop ends on its condition.
                if (currentReadBytes > 0)
                    continue;
                
                // A read of zero bytes marks the end of the current stream, so reading moves on to
                // the next one.
                if (streamEnumerator.MoveNext())
                    currentStream = streamEnumerator.Current as Stream;
                else
                    break;
            }
            
            return bytesRead;
        }
        
        /// <summary>
        /// Same logic as Read, passing the cancellation token to each underlying read.
        /// </summary>
        public override async Task<int> ReadAsync(byte[] buffer, int offset, int count,
            CancellationToken cancellationToken)
        {

            var bytesRead = 0;
                
            while (bytesRead < count)
            {
                var bytesNeeds = count - bytesRead;
                var currentReadBytes = await currentStream.ReadAsync(buffer, offset + bytesRead, count - bytesRead, cancellationToken)
                    .ConfigureAwait(false);
                bytesRead += currentReadBytes;

                if (currentReadBytes > 0)
                    continue;
                
                if (streamEnumerator.MoveNext())
                    currentStream = streamEnumerator.Current as Stream;
                else
                    break;
            }
            
            return bytesRead;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }
    }
}
