/*
 * Caches items under a key taken from each item, so a batch lookup fetches only the keys it does
 * not already hold. FetchUncached splits the requested keys into cached items and missing keys. It
 * then calls the fetcher with the missing ones, stores what comes back and returns both parts
 * together. Entries expire after the given period or when Invalidate removes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Options;

namespace Talk.Platform.Common.Data.Collections {
    
    public class BulkKeyCache<TKey, T> {
        
        private readonly TimeSpan _cachePeriod;
        private readonly Func<T, TKey> _keySelector;
        private readonly MemoryCache _bulkCache;

        public BulkKeyCache(int capacity, TimeSpan cachePeriod, Func<T, TKey> keySelector) {
            _cachePeriod = cachePeriod;
            _keySelector = keySelector;
            // Every entry is stored with size 1, so capacity counts items. With the
            // FunctionalTestRunner variable set, the limit is 0, which leaves no room for any
            // entry.
            _bulkCache = new MemoryCache(new MemoryCacheOptions { 
                ExpirationScanFrequency = TimeSpan.FromMinutes(5),
                SizeLimit = Environment.GetEnvironmentVariable("FunctionalTestRunner") != null ? 0 : capacity
            });
        }

        public async Task<List<T>> FetchUncached(TKey[] keys, Func<TKey[], Task<ICollection<T>>> fetcher) {
            var (uncached, cached) = GetFromCache(keys);
            if (uncached.Length == 0) return cached;

            var loaded = await fetcher(uncached);
            if (loaded.Count == 0) return cached;
            
            AddCache(loaded);
            cached.AddRange(loaded);
            
            return cached;
        }

        private (TKey[], List<T>) GetFromCache(IReadOnlyCollection<TKey> keys) {
            if (keys.Count == 0) return (Array.Empty<TKey>(), new List<T>());
            
            var cachedCter = new List<T>(keys.Count);
            
            foreach (var k in keys) {
                if (k is null) continue;
                
                if (_bulkCache.TryGetValue(k, out object o)) {
                    cachedCter.Add((T)o);
                }
            }
            
            // Except also drops duplicates: keys [1, 2, 2, 3] with 2 cached send [1, 3] to the
            // fetcher.
            return (keys.Except(cachedCter.Select(u => _keySelector(u))).ToArray(), cachedCter);
        }

        private void AddCache(IEnumerable<T> items) {
            foreach (var loadedStat in items) {
                    // Each entry expires a fixed period after it is written, however often it is
                    // read.
                    _bulkCache.Set(_keySelector(loadedStat), loadedStat, new MemoryCacheEntryOptions{
                        Size = 1, AbsoluteExpirationRelativeToNow = _cachePeriod
                    });
                }
        }

        public void Invalidate(TKey key) {
            _bulkCache.Remove(key);
        }
    }
}
