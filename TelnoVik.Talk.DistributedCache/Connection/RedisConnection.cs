/*
 * Holds the cache settings and a lazily created multiplexer that the cache, the counter and the
 * health check share; Key applies the configured prefix to every key they use.
 */
using Microsoft.Extensions.Options;
using StackExchange.Redis;

namespace TelnoVik.Talk.DistributedCache.Connection;

/// <summary>
/// One multiplexer per process, connected on first use and reconnecting by itself after that.
/// </summary>
public class RedisConnection : IDisposable
{
    public RedisConnection(IOptions<CacheSettings> settings)
    {
        _settings = settings.Value;
        _multiplexer = new Lazy<IConnectionMultiplexer>(() =>
        {
            var options = ConfigurationOptions.Parse(_settings.RedisConnectionString);
            // Connect then returns even when Redis is unreachable, and the multiplexer keeps
            // retrying instead of throwing.
            options.AbortOnConnectFail = false;
            // A client name already in the connection string takes precedence over the setting.
            options.ClientName ??= _settings.ClientName;
            return ConnectionMultiplexer.Connect(options);
        });
    }

    public IConnectionMultiplexer Multiplexer => _multiplexer.Value;

    public IDatabase Database => Multiplexer.GetDatabase();

    /// <summary>
    /// With the prefix "talk:", Key("x") gives "talk:x".
    /// </summary>
    public RedisKey Key(string key) => _settings.KeyPrefix + key;

    public void Dispose()
    {
        // A multiplexer that was never created is not created just to be closed.
        if (_multiplexer.IsValueCreated)
            _multiplexer.Value.Dispose();
    }

    private readonly CacheSettings _settings;
    private readonly Lazy<IConnectionMultiplexer> _multiplexer;
}
