/*
 * Exposes a remote document as a read-only, seekable stream that downloads it in fixed-size parts
 * through the supplied range-fetch function. The constructor loads or accepts a first part, takes
 * the total length from that part's range and starts fetching the following part. ReadAsync copies
 * bytes from the current part. When the position leaves that part, RefreshCurrentResultIfNeeded
 * either awaits the prefetched part or requests a new one, then starts the next prefetch. Read and
 * BeginRead both go through ReadAsync. Every new part must carry the same ETag as the previous
 * one.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Drive2.Client.Core;

namespace Drive2.Client
{
    internal class ContentStream : Stream
    {
        public override bool CanRead { get; } = true;
        public override bool CanSeek { get; } = true;
        public override bool CanWrite { get; } = false;
        private readonly long length;
        private readonly int partSize;
        private readonly Func<ContentRange, Task<Drive2Result<DownloadedContent>>> getContentFunc;
        private long position;
        
        /// <summary>
        /// The part holding the bytes at or near position, and a pending fetch of the part that
        /// follows it.
        /// </summary>
        private DownloadedContent currentContentPart;
        private Task<Drive2Result<DownloadedContent>> nextContentPart;

        /// <summary>
        /// Without an initial result, the first part 0..partSize-1 is fetched synchronously. With
        /// partSize 100 and a total of 250, it holds bytes 0-99 and the prefetch requests 100-199.
        /// </summary>
        public ContentStream(Func<ContentRange, Task<Drive2Result<DownloadedContent>>> getContentFunc, int partSize, DownloadedContent initialResult = null)
        {
            if (partSize <= 0)
                throw new ArgumentOutOfRangeException(nameof(partSize), partSize, "Size of part should be greater then zero");
            this.partSize = partSize;
            this.getContentFunc = getContentFunc;
            
            if (initialResult != null)
            {
                if (initialResult.Range == null)
                    throw new ArgumentException("Initial result should have content range", nameof(initialResult));
                currentContentPart = initialResult;
                position = currentContentPart.Range.From;
            }
            else
                currentContentPart = getContentFunc(new ContentRange(0, this.partSize - 1)).GetAwaiter().GetResult().OkResult;
            // The first part's range must carry the total length, because Value throws when it is
            // null.
            length = currentContentPart.Range.Length.Value;
            if (currentContentPart.Range.To + 1 < length)
                nextContentPart = this.getContentFunc(new ContentRange(currentContentPart.Range.To + 1, currentContentPart.Range.To + this.partSize));
        }

        public override long Length => length;

        public override long Position
        {
            get => position;
            set
            {
                // A position equal to length is allowed and marks the end of the stream.
                if (value < 0 || value > length)
                    throw new ArgumentOutOfRangeException(nameof(value), "Position cannot be greater then length and less then zero");
                position = value;
            }
        }

        public override void Flush()
        {
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            // An origin outside these three cases leaves the position unchanged.
            switch (origin)
            {
                case SeekOrigin.Begin:
                    Position = offset;
                    break;
                case SeekOrigin.Current:
                    Position = position + offset;
                    break;
                case SeekOrigin.End:
                    Position = length + offset;
                    break;
            }

            return Position;
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
        {
            // The three-argument base ReadAsync dispatches to the overridden four-argument one, so
            // BeginRead shares its logic. The continuation copies the outcome into a task that
            // carries the caller's state, and the callback runs in every outcome.
            var readTask = base.ReadAsync(buffer, offset, count);
            var tcs = new TaskCompletionSource<int>(state, TaskCreationOptions.RunContinuationsAsynchronously);
            readTask.ContinueWith(t =>
            {
                if (t.IsFaulted) tcs.TrySetException(t.Exception.InnerExceptions);
                else if (t.IsCanceled) tcs.TrySetCanceled();
                else tcs.TrySetResult(t.GetAwaiter().GetResult()); callback?.Invoke(tcs.Task);
            }, TaskScheduler.Default);
            return tcs.Task;
        }

        public override int EndRead(IAsyncResult asyncResult)
        {
            return ((Task<int>) asyncResult).GetAwaiter().GetResult();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            return base.ReadAsync(buffer, offset, count).GetAwaiter().GetResult();
        }

        public override async Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
        {
            ValidateArguments(buffer.Length, offset, count);
            var readed = 0;
            while (count > 0)
            {
                await RefreshCurrentResultIfNeeded().ConfigureAwait(false);
                // Example: with part 100-199, position 150 and count 80, 50 bytes are copied from
                // part offset 50. Position becomes 200, and the next turn of the loop moves to the
                // following part.
                var availableCachedBytesCount = currentContentPart.Range.To - position + 1;
                // Zero or less means the end of the content, where the refresh step leaves the
                // last part in place.
                if (availableCachedBytesCount <= 0)
                {
                    break;
                }

                var needToCopyBytesCount = availableCachedBytesCount <= count ? (int) availableCachedBytesCount : count;
                var srcOffset = (int) (position - currentContentPart.Range.From);
                var dstOffset = offset + readed;
                // The segment's own offset is added because the part may be a slice of a larger
                // array.
                Buffer.BlockCopy(currentContentPart.Content.Array, srcOffset + currentContentPart.Content.Offset, buffer, dstOffset, needToCopyBytesCount);

                readed += needToCopyBytesCount;
                count -= needToCopyBytesCount;
                Position += needToCopyBytesCount;
            }

            return readed;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        private static void ValidateArguments(int bufferLength, int offset, int count)
        {
            if (offset > bufferLength || offset < 0)
                throw new ArgumentException("Offset cannot exceed buffer length or be negative", nameof(offset));
            if (count + offset > bufferLength || count < 0)
                throw new ArgumentException("Count cannot be out of buffer range or be negative", nameof(count));
        }

        private async Task RefreshCurrentResultIfNeeded()
        {
            // No fetch happens while the position is inside the current part or exactly at the
            // end.
            if (position >= currentContentPart.Range.From && position <= currentContentPart.Range.To || position == length)
                return;

            // to is the last byte of the part-aligned block that holds position: with partSize 100
            // and position 250, it is 299.
            var to = position + (partSize - (position % partSize)) - 1;
            var oldContentPart = currentContentPart;
            Drive2Result<DownloadedContent> content;
            // A position just past the current part uses the prefetched task; any other position
            // is a jump and is fetched directly.
            if (position >= currentContentPart.Range.To + 1 && position <= currentContentPart.Range.To + partSize)
                content = await nextContentPart.ConfigureAwait(false);
            else
                content = await getContentFunc(new ContentRange(position, to)).ConfigureAwait(false);
            currentContentPart = content.OkResult;
            // A different ETag means the document changed between parts, so mixing their bytes is
            // refused.
            if (currentContentPart.ETag != oldContentPart.ETag)
                throw new Drive2ClientException("Content has changed during download");
            if (to < length)
                nextContentPart = getContentFunc(new ContentRange(to + 1, to + partSize));
        }
    }
}
