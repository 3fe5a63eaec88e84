/*
 * Lazily obtains a value from an async factory and caches it once the factory returns a non-null
 * result. A failure or a null result is not cached, so the next call runs the factory again. A
 * semaphore lets only one caller run the factory at a time, and a lock-free fast path returns the
 * value once it is set.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Portal.Client.Base.Helpers
{
    internal class RepeatableLazy<T>
        where T : class
    {
        /// <summary>
        /// The value is volatile so the unlocked fast-path read sees a value published by another
        /// thread.
        /// </summary>
        private volatile T value;

        private readonly SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);
        private readonly Func<Task<T>> getT;

        public RepeatableLazy(Func<Task<T>> getT)
        {
            this.getT = getT;
        }

        public async Task<(T Value, Exception Error)> GetValueOrError()
        {
            if (value != null)
                return (value, null);

            await semaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                // The value is checked again under the lock, so callers that queued behind a
                // successful run do not repeat it.
                if (value == null)
                    value = await getT().ConfigureAwait(false);

                return (value, null);
            }
            catch (Exception e)
            {
                // The exception is returned, not thrown, and nothing is stored, so the caller
                // decides what to do and a later call retries.
                return (default, e);
            }
            finally
            {
                semaphore.Release();
            }
        }
    }
}
