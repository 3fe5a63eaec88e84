/*
 * Puts the asynchronous cache interface over an IMemoryCache, completing every call at once.
 * GetOrCreate reads through TryGet and, on a miss, stores the factory's result through Set. Each
 * tag maps to a cancellation source shared by all calls, and tagged entries expire on that
 * source's token, so RemoveByTag cancelling it evicts every entry stored under the tag.
 */
using System.Collections.Concurrent;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Primitives;
using TelnoVik.Talk.DistributedCache.Abstractions;

namespace TelnoVik.Talk.DistributedCache;

/// <summary>
/// Each entry counts 1 against the cache's size limit. A zero or negative expiration stores
/// nothing; none keeps the entry until removed or evicted. Null results are cached like others.
/// </summary>
public class TalkInMemoryCache : ITalkInMemoryCache
{
    public TalkInMemoryCache(IMemoryCache memoryCache)
    {
        _memoryCache = memoryCache;
    }

    public async ValueTask<T> GetOrCreate<T>(string key, Func<CancellationToken, ValueTask<T>> factory, TimeSpan? expiration = null, IEnumerable<string>? tags = null)
    {
        var cached = await TryGet<T>(key);
        if (cached.HasValue)
            return cached.Value!;

        var value = await factory(CancellationToken.None);
        await Set(key, value, expiration, tags);
        return value;
    }

    public async ValueTask<T?> Get<T>(string key) => (await TryGet<T>(key)).Value;

    /// <summary>
    /// A stored value of another type counts as a miss: a key holding int 5 read as
    /// TryGet&lt;string&gt; gives Miss, while a stored null is a hit for any T.
    /// </summary>
    public ValueTask<CacheValue<T>> TryGet<T>(string key) =>
        ValueTask.FromResult(_memoryCache.TryGetValue(key, out var value) && value is T or null
                                 ? new CacheValue<T>(true, (T?)value)
                                 : CacheValue<T>.Miss);

    public ValueTask Set<T>(string key, T value, TimeSpan? expiration = null, IEnumerable<string>? tags = null)
    {
        if (expiration <= TimeSpan.Zero)
            return ValueTask.CompletedTask;

        var options = new MemoryCacheEntryOptions { Size = 1, AbsoluteExpirationRelativeToNow = expiration };
        // After RemoveByTag drops a tag, the next Set with it makes a fresh source, so entries
        // stored later are not hit by the earlier removal.
        foreach (var tag in tags ?? [])
            options.AddExpirationToken(new CancellationChangeToken(_tags.GetOrAdd(tag, _ => new CancellationTokenSource()).Token));
        _memoryCache.Set(key, value, options);
        return ValueTask.CompletedTask;
    }

    public ValueTask Remove(string key)
    {
        _memoryCache.Remove(key);
        return ValueTask.CompletedTask;
    }

    public ValueTask RemoveByTag(string tag)
    {
        if (_tags.TryRemove(tag, out var tokenSource))
        {
            tokenSource.Cancel();
            tokenSource.Dispose();
        }
        return ValueTask.CompletedTask;
    }

    private readonly IMemoryCache _memoryCache;
    private readonly ConcurrentDictionary<string, CancellationTokenSource> _tags = new();
}
