using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;
using TelnoVik.Talk.DistributedCache.Abstractions;
using TelnoVik.Talk.DistributedCache.Connection;
using TelnoVik.Talk.DistributedCache.Counter;

namespace TelnoVik.Talk.DistributedCache.Extensions;

public static class CacheConfigurationExtensions
{
    /// <summary>
    /// Binds the "Cache" section and registers the in-memory cache, the Redis cache and counter.
    /// The Redis connection is named after the application.
    /// </summary>
    public static IServiceCollection AddCacheConfiguration(this IServiceCollection dependencies, IConfiguration configuration, IHostEnvironment hostEnvironment)
    {
        var section = configuration.GetSection(CacheSettings.SectionName);
        dependencies.AddOptions<CacheSettings>()
                    .Configure(settings => settings.ClientName = hostEnvironment.ApplicationName)
                    .Bind(section);
        dependencies.AddMemoryCache();
        dependencies.TryAddSingleton<ITalkInMemoryCache, TalkInMemoryCache>();
        dependencies.TryAddSingleton<RedisConnection>();
        dependencies.TryAddSingleton<ITalkDistributedCache, TalkDistributedCache>();
        dependencies.TryAddSingleton<ITalkDistributedCounter, TalkDistributedCounter>();
        return dependencies;
    }

    /// <summary>
    /// A separate in-memory cache under the given service key, holding at most sizeLimit entries
    /// unless "Cache:MemoryCaches:{name}:SizeLimit" says otherwise.
    /// </summary>
    public static IServiceCollection AddKeyedMemoryCache(this IServiceCollection dependencies, IConfiguration configuration, string name, long sizeLimit)
    {
        var configuredLimit = configuration.GetSection($"{CacheSettings.SectionName}:MemoryCaches:{name}").GetValue<long?>("SizeLimit");
        dependencies.AddKeyedSingleton<ITalkInMemoryCache>(name, (_, _) =>
            new TalkInMemoryCache(new MemoryCache(Options.Create(new MemoryCacheOptions { SizeLimit = configuredLimit ?? sizeLimit }))));
        return dependencies;
    }
}
