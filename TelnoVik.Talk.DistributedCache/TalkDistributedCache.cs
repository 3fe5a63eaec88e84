/*
 * A two-level cache. Redis holds JSON for all nodes under the prefixed key, and an optional
 * IMemoryCache entry under a "distributed:" key holds the object itself on this node. Reads try
 * the local entry, then Redis; Set writes to Redis, then locally; Remove clears the local entry,
 * then Redis.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using Microsoft.Extensions.Caching.Memory;
using StackExchange.Redis;
using TelnoVik.Talk.DistributedCache.Abstractions;
using TelnoVik.Talk.DistributedCache.Connection;

namespace TelnoVik.Talk.DistributedCache;

/// <summary>
/// Values are stored as JSON strings; GetOrCreate does not store a null result.
/// </summary>
public class TalkDistributedCache : ITalkDistributedCache
{
    /// <summary>
    /// IMemoryCache is the shared instance that AddMemoryCache registers.
    /// </summary>
    public TalkDistributedCache(RedisConnection connection, IMemoryCache localCache)
    {
        _connection = connection;
        _localCache = localCache;
    }

    public async ValueTask<T> GetOrCreate<T>(string key, Func<CancellationToken, ValueTask<T>> factory, TimeSpan expiration, TimeSpan? localExpiration = null)
    {
        // A key that Set stored as a JSON null counts as a hit and returns null without calling
        // the factory.
        var cached = await TryGet<T>(key);
        if (cached.HasValue)
            return cached.Value!;

        // No lock is taken, so concurrent misses each run the factory and the last Set wins.
        var value = await factory(CancellationToken.None);
        if (value is not null)
            await Set(key, value, expiration, localExpiration);
        return value;
    }

    /// <summary>
    /// A miss and a stored null both give default.
    /// </summary>
    public async ValueTask<T?> Get<T>(string key) => (await TryGet<T>(key)).Value;

    public async ValueTask Set<T>(string key, T value, TimeSpan expiration, TimeSpan? localExpiration = null)
    {
        await _connection.Database.StringSetAsync(_connection.Key(key), JsonSerializer.Serialize(value, JsonOptions), expiration);
        // A null localExpiration compares false, so only a positive value keeps a local copy; that
        // copy is the caller's own instance, so later reads on this node return that same object.
        if (localExpiration > TimeSpan.Zero)
            _localCache.Set(LocalKey(key), value, localExpiration.Value);
    }

    public async ValueTask Remove(string key)
    {
        // The local entry is cleared first, then the Redis key.
        _localCache.Remove(LocalKey(key));
        await _connection.Database.KeyDeleteAsync(_connection.Key(key));
    }

    private async ValueTask<CacheValue<T>> TryGet<T>(string key)
    {
        // A local entry holding null or a value of another type fails the "is T" test, and the
        // read falls back to Redis.
        if (_localCache.TryGetValue(LocalKey(key), out var local) && local is T localValue)
            return new CacheValue<T>(true, localValue);

        var stored = await _connection.Database.StringGetAsync(_connection.Key(key));
        return stored.IsNull
                   ? CacheValue<T>.Miss
                   : new CacheValue<T>(true, JsonSerializer.Deserialize<T>(stored.ToString(), JsonOptions));
    }

    /// <summary>
    /// The prefix keeps these entries apart from other entries in the same IMemoryCache.
    /// </summary>
    private static string LocalKey(string key) => "distributed:" + key;

    /// <summary>
    /// Web defaults read and write camelCase property names and match names case-insensitively when
    /// reading.
    /// </summary>
    private static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web)
    {
        TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { ReadNonPublicMembers } }
    };

    /// <summary>
    /// Lets cached types such as Owner, with only a private constructor and private setters, be read back.
    /// </summary>
    private static void ReadNonPublicMembers(JsonTypeInfo typeInfo)
    {
        // Collections, dictionaries and primitive values keep their default handling.
        if (typeInfo.Kind != JsonTypeInfoKind.Object)
            return;
        // Only when a type has no public constructor is it created without running a constructor,
        // so its field initializers do not run either.
        if (typeInfo.CreateObject is null && typeInfo.Type is { IsClass: true, IsAbstract: false } type && type.GetConstructors().Length == 0)
            typeInfo.CreateObject = () => RuntimeHelpers.GetUninitializedObject(type);
        // PropertyInfo.SetMethod includes non-public setters, so those are called through
        // reflection; a property with no setter at all stays read-only.
        foreach (var property in typeInfo.Properties)
            if (property.Set is null && property.AttributeProvider is PropertyInfo { SetMethod: { } setter })
                property.Set = (target, value) => setter.Invoke(target, [value]);
    }

    private readonly RedisConnection _connection;
    private readonly IMemoryCache _localCache;
}
