/*
 * Caches values from an async factory per key. Warm entries are served directly, and stale but
 * still present entries are served while a background refresh runs. A miss goes through a slow
 * path where concurrent callers for one key share a single Lazy creation task held in inProgress.
 * renewLocks allows at most one background renewal per key. A loop started by the constructor
 * drops dead entries at each collection interval until Dispose cancels it. When the approximate
 * size reaches the limit, a random share of entries is evicted before a new one is stored.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Vostok.Commons.Threading;

namespace Portal.ClientEx.Common.Caching
{
    internal class FailoverCache<TKey, TValue> : IDisposable
    {
        private readonly FailoverCacheSettings cacheSettings;
        private readonly ICacheValueFactory<TKey, TValue> valueFactory;
        private readonly IDelayProvider delayProvider;

        private readonly ConcurrentDictionary<TKey, CacheItem> activeCache;
        /// <summary>
        /// One shared creation task per key; the Lazy wrapper ensures that only the instance that
        /// won GetOrAdd ever runs the factory.
        /// </summary>
        private readonly ConcurrentDictionary<TKey, Lazy<Task<TValue>>> inProgress;
        /// <summary>
        /// Used as a concurrent set: the value is ignored, and the presence of a key means a
        /// renewal for it is already running.
        /// </summary>
        private readonly ConcurrentDictionary<TKey, IntPtr> renewLocks;
        private readonly CancellationTokenSource disposingCts;
        private volatile int disposingState;
        /// <summary>
        /// Approximate entry count: it is incremented for new keys and reset to the real count
        /// after collection and after trimming.
        /// </summary>
        private volatile int activeCacheDirtySize;
        /// <summary>
        /// Holds 0 or 1 and keeps Trim from running on two threads at once.
        /// </summary>
        private int trimmingState;

        public FailoverCache(
            [NotNull] FailoverCacheSettings cacheSettings,
            [NotNull] ICacheValueFactory<TKey, TValue> valueFactory,
            IEqualityComparer<TKey> keyEqualityComparer = null,
            IDelayProvider delayProvider = null)
        {
            this.cacheSettings = cacheSettings ?? throw new ArgumentNullException(nameof(cacheSettings));
            this.valueFactory = valueFactory ?? throw new ArgumentNullException(nameof(valueFactory));
            this.delayProvider = delayProvider ?? new DefaultDelayProvider();

            keyEqualityComparer ??= EqualityComparer<TKey>.Default;

            activeCache = new ConcurrentDictionary<TKey, CacheItem>(keyEqualityComparer);
            inProgress = new ConcurrentDictionary<TKey, Lazy<Task<TValue>>>(keyEqualityComparer);
            renewLocks = new ConcurrentDictionary<TKey, IntPtr>(keyEqualityComparer);
            disposingCts = new CancellationTokenSource();

            // The collection loop runs for the lifetime of the cache and stops when disposingCts
            // is cancelled.
            Task.Run(CollectDeadEntriesInLoop);
        }

        public Task<TValue> GetAsync(TKey key)
        {
            if (disposingState > 0)
                throw new ObjectDisposedException(nameof(FailoverCache<TKey, TValue>));

            // A miss, including an entry already removed by collection or trimming, waits for a
            // fresh creation.
            if (!activeCache.TryGetValue(key, out var item))
                return GetUsingSlowPathAsync(key);

            // A stale entry that has not yet been collected is returned at once while the refresh
            // runs in the background.
            if (!item.IsWarm)
                RenewInBackground(key);

            return item.ValueTask;
        }

        public void Dispose()
        {
            if (Interlocked.Exchange(ref disposingState, 1) != 0)
                return;

            // Cancelling stops the collection loop; the exchange above makes a second Dispose do
            // nothing.
            disposingCts?.Cancel();
            disposingCts?.Dispose();
        }

        private void RenewInBackground(TKey key)
        {
            // TryAdd fails while a renewal for this key is in flight, so repeated reads of a stale
            // entry start only one refresh.
            if (!renewLocks.TryAdd(key, IntPtr.Zero))
                return;

            // ContinueWith runs on success and on fault alike, so the renewal lock is always
            // released when the slow path ends.
            Task.Run(() => GetUsingSlowPathAsync(key).ContinueWith(_ => renewLocks.TryRemove(key, out var _)));
        }

        private async Task<TValue> GetUsingSlowPathAsync(TKey key)
        {
            // Every caller builds a Lazy, but only the one stored by GetOrAdd is ever evaluated,
            // so concurrent misses share one factory call.
            var entryCreationLazy = new Lazy<Task<TValue>>(() => CreateCacheEntry(key));
            var actualEntryCreationLazy = inProgress.GetOrAdd(key, entryCreationLazy);

            // This check comes after registering in inProgress; if a warm entry appeared in the
            // meantime, it is returned instead of waiting.
            if (!activeCache.TryGetValue(key, out var cacheItem) || !cacheItem.IsWarm)
                return await actualEntryCreationLazy.Value.ConfigureAwait(false);

            // Only the caller whose own Lazy was stored removes it; a Lazy added by another caller
            // is left for that caller's path to clear.
            if (ReferenceEquals(entryCreationLazy, actualEntryCreationLazy))
                inProgress.TryRemove(key, out _);
            //если объект закэширован и кэш не протух - вернем его
            return cacheItem.ValueTask.Result;
        }

        private async Task<TValue> CreateCacheEntry(TKey key)
        {
            try
            {
                var factoryResult = await valueFactory.CreateAsync(key).ConfigureAwait(false);
                ApplyFactoryResult(key, factoryResult);

                return factoryResult.Result;
            }
            finally
            {
                // Runs even when the factory throws, so the next miss starts a new creation
                // instead of getting the faulted task back from inProgress.
                inProgress.TryRemove(key, out var _);
            }
        }

        private void ApplyFactoryResult(TKey key, CacheFactoryResult<TValue> result)
        {
            // When the result should not be cached, an existing entry keeps its old value but gets
            // new warm and alive deadlines, so serving the previous value is extended; with no
            // entry, nothing is stored.
            if (result.ShouldBeCached)
            {
                // Trimming runs before the insert, and a concurrent Trim may skip it, so the size
                // can briefly exceed MaxCacheEntries.
                if (activeCacheDirtySize >= cacheSettings.MaxCacheEntries)
                    Trim(cacheSettings.TrimFraction);
                // Only new keys grow the counter, so refreshing an existing key does not count it
                // twice.
                if (!activeCache.TryGetValue(key, out var _))
                    Interlocked.Increment(ref activeCacheDirtySize);
                // The value is wrapped in a completed task, so readers of a cached entry never
                // wait.
                activeCache[key] = new CacheItem(Task.FromResult(result.Result), cacheSettings.WarmDuration, cacheSettings.AliveDuration);
            }
            else if (activeCache.TryGetValue(key, out var item))
                activeCache[key] = new CacheItem(item.ValueTask, cacheSettings.WarmDuration, cacheSettings.AliveDuration);
        }

        private async Task CollectDeadEntriesInLoop()
        {
            var ct = disposingCts.Token;
            while (!ct.IsCancellationRequested)
            {
                // The wait comes first, so the first collection happens one interval after
                // construction.
                await delayProvider.Delay(cacheSettings.CollectionInterval, ct).ConfigureAwait(false);
                CollectDeadEntries();
            }
        }

        private void CollectDeadEntries()
        {
            // Removing from a ConcurrentDictionary while enumerating it is allowed; entries added
            // during the pass may or may not be visited.
            foreach (var pair in activeCache)
            {
                var item = pair.Value;
                if (!item.IsAlive)
                    activeCache.TryRemove(pair.Key, out item);
            }

            Interlocked.Exchange(ref activeCacheDirtySize, activeCache.Count);
        }

        private void Trim(double fraction)
        {
            // A Trim that is already running makes this call return at once instead of evicting a
            // second time.
            if (Interlocked.CompareExchange(ref trimmingState, 1, 0) != 0)
                return;

            // Each entry is dropped on its own with probability fraction, regardless of age. For
            // example, with 10,000 entries and a fraction of 0.2, about 2,000 random entries go.
            foreach (var pair in activeCache)
                if (ThreadSafeRandom.NextDouble() < fraction)
                    activeCache.TryRemove(pair.Key, out var _);

            Interlocked.Exchange(ref activeCacheDirtySize, activeCache.Count);
            Interlocked.Exchange(ref trimmingState, 0);
        }

        private struct CacheItem
        {
            public CacheItem(Task<TValue> valueTask, TimeSpan warmDuration, TimeSpan aliveDuration)
            {
                ValueTask = valueTask;

                // The alive deadline counts from the end of warmth: warm 10 s and alive 50 s make
                // an entry stale at 10 s and removable at 60 s.
                warmDue = DateTime.UtcNow + warmDuration;
                aliveDue = warmDue + aliveDuration;
            }

            public readonly Task<TValue> ValueTask;
            public bool IsWarm => DateTime.UtcNow < warmDue;
            public bool IsAlive => DateTime.UtcNow < aliveDue;
            private readonly DateTime warmDue;
            private readonly DateTime aliveDue;
        }
    }
}
