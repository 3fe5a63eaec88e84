// Stand-in for Vostok.Commons.Collections: pooled byte buffers handed out for a using block.
using System.Buffers;

namespace Vostok.Commons.Collections;

public class BufferPool
{
    private readonly ArrayPool<byte> pool;

    public BufferPool(ArrayPool<byte> pool) => this.pool = pool;

    public static BufferPool Default { get; } = new(ArrayPool<byte>.Shared);

    /// <summary>Gives a buffer of at least <paramref name="minimumSize"/> bytes; disposing the result returns it.</summary>
    public IDisposable Rent(int minimumSize, out byte[] buffer)
    {
        var rented = pool.Rent(minimumSize);
        buffer = rented;
        return new Lease(pool, rented);
    }

    private sealed class Lease : IDisposable
    {
        private readonly ArrayPool<byte> pool;
        private byte[]? buffer;

        public Lease(ArrayPool<byte> pool, byte[] buffer)
        {
            this.pool = pool;
            this.buffer = buffer;
        }

        public void Dispose()
        {
            var toReturn = Interlocked.Exchange(ref buffer, null);
            if (toReturn != null)
                pool.Return(toReturn);
        }
    }
}
