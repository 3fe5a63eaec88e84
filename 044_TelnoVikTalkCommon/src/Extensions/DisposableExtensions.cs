namespace TelnoVik.Talk.Common.Extensions;

public static class DisposableExtensions
{
    /// <summary>
    /// Waits for the semaphore and returns a scope whose disposal releases it once.
    /// </summary>
    public static async Task<IDisposable> CreateScopeAsync(this SemaphoreSlim semaphore, CancellationToken cancellationToken = default)
    {
        await semaphore.WaitAsync(cancellationToken);
        return new SemaphoreScope(semaphore);
    }

    /// <summary>
    /// Disposes, swallowing any exception; null is ignored.
    /// </summary>
    public static void SafeDispose(this IDisposable? disposable)
    {
        try
        {
            disposable?.Dispose();
        }
        catch
        {
            // ignored
        }
    }

    private sealed class SemaphoreScope(SemaphoreSlim semaphore) : IDisposable
    {
        private int _disposed;

        public void Dispose()
        {
            if (Interlocked.Exchange(ref _disposed, 1) == 0)
                semaphore.Release();
        }
    }
}
