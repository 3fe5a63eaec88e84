using System;
using System.Collections.Concurrent;

namespace Drive2.Client.Core
{
    /// <summary>
    /// Reuses part buffers: at most maxBuffers returned buffers are kept, a rent with none free allocates.
    /// </summary>
    public class ClientBufferPool
    {
        private readonly ConcurrentBag<byte[]> buffers = new ConcurrentBag<byte[]>();
        private readonly int maxBuffers;

        public ClientBufferPool(int bufferSize, int maxBuffers)
        {
            this.maxBuffers = maxBuffers;
            for (var i = 0; i < maxBuffers; i++)
                buffers.Add(new byte[bufferSize]);
        }

        /// <summary>
        /// The block is exactly size bytes long; disposing the handle gives it back.
        /// </summary>
        public IDisposable Rent(int size, out byte[] block)
        {
            block = buffers.TryTake(out var free) && free.Length == size ? free : new byte[size];
            return new Handle(this, block);
        }

        private class Handle : IDisposable
        {
            private readonly ClientBufferPool pool;
            private byte[] block;

            public Handle(ClientBufferPool pool, byte[] block)
            {
                this.pool = pool;
                this.block = block;
            }

            public void Dispose()
            {
                if (block != null && pool.buffers.Count < pool.maxBuffers)
                    pool.buffers.Add(block);
                block = null;
            }
        }
    }
}
