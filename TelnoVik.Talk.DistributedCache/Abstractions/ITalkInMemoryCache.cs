/*
 * The per-process cache contract; unlike ITalkDistributedCache, it can tag entries and remove them
 * by tag, and TryGet tells a cached null from a miss.
 */
namespace TelnoVik.Talk.DistributedCache.Abstractions;

public interface ITalkInMemoryCache
{
    ValueTask<T> GetOrCreate<T>(string key, Func<CancellationToken, ValueTask<T>> factory, TimeSpan? expiration = null, IEnumerable<string>? tags = null);

    ValueTask<T?> Get<T>(string key);

    ValueTask<CacheValue<T>> TryGet<T>(string key);

    ValueTask Set<T>(string key, T value, TimeSpan? expiration = null, IEnumerable<string>? tags = null);

    ValueTask Remove(string key);

    ValueTask RemoveByTag(string tag);
}
