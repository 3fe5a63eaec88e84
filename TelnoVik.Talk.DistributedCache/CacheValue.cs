namespace TelnoVik.Talk.DistributedCache;

/// <summary>
/// The outcome of a cache lookup: HasValue tells a hit, even one that holds null, from a miss.
/// </summary>
public readonly record struct CacheValue<T>(bool HasValue, T? Value)
{
    public static CacheValue<T> Miss => default;
}
