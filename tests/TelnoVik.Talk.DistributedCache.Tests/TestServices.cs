using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Hosting.Internal;
using TelnoVik.Talk.DistributedCache.Extensions;

namespace TelnoVik.Talk.DistributedCache.Tests;

/// <summary>
/// Needs a redis-server on the address in "Cache:RedisConnectionString" (127.0.0.1:6379 by
/// default); each run keeps its keys apart under its own prefix.
/// </summary>
public static class TestServices
{
    public static ServiceProvider Create(Action<IServiceCollection>? configure = null)
    {
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["Cache:KeyPrefix"] = $"test-{Guid.NewGuid():N}:",
        }).AddEnvironmentVariables().Build();
        var services = new ServiceCollection();
        services.AddCacheConfiguration(configuration, new HostingEnvironment { ApplicationName = "tests", EnvironmentName = Environments.Development });
        configure?.Invoke(services);
        return services.BuildServiceProvider();
    }
}
