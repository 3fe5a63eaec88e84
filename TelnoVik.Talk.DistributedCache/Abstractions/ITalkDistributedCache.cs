namespace TelnoVik.Talk.DistributedCache.Abstractions;

/// <summary>
/// Values shared by every node through Redis; a local expiration also keeps a copy on this node
/// for that long, which a Remove on another node does not reach.
/// </summary>
public interface ITalkDistributedCache
{
    ValueTask<T> GetOrCreate<T>(string key, Func<CancellationToken, ValueTask<T>> factory, TimeSpan expiration, TimeSpan? localExpiration = null);

    ValueTask<T?> Get<T>(string key);

    ValueTask Set<T>(string key, T value, TimeSpan expiration, TimeSpan? localExpiration = null);

    ValueTask Remove(string key);
}
