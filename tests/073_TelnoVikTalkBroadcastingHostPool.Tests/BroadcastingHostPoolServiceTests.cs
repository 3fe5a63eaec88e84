/*
 * Exercises the broadcasting host pool service against MongoDB. xUnit creates a new test class
 * instance per test, and the _pool initializer calls Build each time, so every test works in a
 * database with a fresh random name and sees only its own hosts. Tests create hosts, feed them
 * statistics, mark them connected or inactive, and then read pool-wide counts.
 */
using Backyard.Data;
using Backyard.Data.MongoDb;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MongoDB.Driver;
using Talk.Platform.Common;
using TelnoVik.Talk.AuditLog.Extensions;
using TelnoVik.Talk.Broadcasting.HostPool.Domain;
using TelnoVik.Talk.MongoDb.Extensions;

namespace TelnoVik.Talk.Broadcasting.HostPool.Tests;

/// <summary>
/// Needs the mongo stand-in on 127.0.0.1:27017; each test gets a database of its own.
/// </summary>
public class BroadcastingHostPoolServiceTests
{
    private readonly IBroadcastingHostPoolService _pool = Build();

    private static IBroadcastingHostPoolService Build()
    {
        var url = new MongoUrlBuilder(Environment.GetEnvironmentVariable("MONGO_URL") ?? "mongodb://127.0.0.1:27017/?directConnection=true")
        {
            DatabaseName = "host_pool_tests_" + IdGenerator.Generate(8)
        };
        var configuration = new ConfigurationBuilder()
                            .AddInMemoryCollection(new Dictionary<string, string?> { ["MongoDb:CommonConnectionString"] = url.ToString() })
                            .Build();
        var services = new ServiceCollection().AddLogging();
        // The Mongo and common modules, the context and the audit log settings are all registered
        // before the host pool module's dependencies. The provider is built from the whole
        // collection and only the pool service is kept.
        new MongoDbModule().ConfigureDependencies(services);
        new CommonModule().ConfigureDependencies(services);
        services.AddMongoDbContext(configuration).AddAuditLogSettings(configuration);
        new BroadcastingHostPoolModule().ConfigureDependencies(services);
        return services.BuildServiceProvider().GetRequiredService<IBroadcastingHostPoolService>();
    }

    [Fact]
    public async Task HostPool_CountsFreeMcus_AndListsConnectedHosts()
    {
        // The expected counts below fit floor((second argument − reported CPU) / fourth argument)
        // for each active host. Here floor((80 − 35) / 10) = 4, and the active count of 2 equals
        // the second statistic.
        var host = await _pool.CreateHost(new BroadcastingHostInfo(true, 80, 100, 10, 5, ["video"], "mcu-1"));
        await _pool.UpdateStatistics(host, new BroadcastingHostStatistics(35, 2));
        await _pool.SetAsConnectedClientHost("mcu-1");

        Assert.Equal(4, await _pool.CalculateAvailableMcuCount());
        Assert.Equal(2, await _pool.CalculateActiveMcuCount());
        Assert.Equal("mcu-1", Assert.Single(await _pool.GetConnectedClientHosts()).HostName);
    }

    [Fact]
    public async Task Deactivated_host_leaves_the_pool_capacity()
    {
        // Following the same arithmetic, mcu-1 gives floor(90 / 30) = 3. The expected total of 3
        // then means the deactivated mcu-2 contributes nothing.
        await _pool.CreateHost(new BroadcastingHostInfo(true, 90, 100, 30, 5, [], "mcu-1"));
        var second = await _pool.CreateHost(new BroadcastingHostInfo(true, 80, 100, 20, 5, [], "mcu-2"));
        await _pool.SetAsConnectedClientHost("mcu-2");
        await _pool.UpdateStatistics(second, new BroadcastingHostStatistics(10, 1));

        await _pool.SetActiveProperties(second, false);

        Assert.Equal(3, await _pool.CalculateAvailableMcuCount());
        Assert.Empty(await _pool.GetConnectedClientHosts());
        // After SetActiveProperties(false), the host also drops out of the connected list and its
        // CurrentCpuUsage reads 0, although statistics had reported 10.
        Assert.Equal(0, (await _pool.GetByHostName("mcu-2"))!.CurrentCpuUsage);
    }

    [Fact]
    public async Task Host_without_a_video_cpu_estimate_adds_no_capacity()
    {
        // A zero fourth argument is expected to add no capacity. The total of 4 comes from mcu-2
        // alone, floor(80 / 20) = 4.
        await _pool.CreateHost(new BroadcastingHostInfo(true, 80, 100, 0, 5, [], "mcu-1"));
        await _pool.CreateHost(new BroadcastingHostInfo(true, 80, 100, 20, 5, [], "mcu-2"));

        Assert.Equal(4, await _pool.CalculateAvailableMcuCount());
    }

    [Fact]
    public void Stress_outside_0_to_100_is_refused()
    {
        // Only the info object is used here, although the field initializer still builds a pool
        // for this instance.
        var host = new BroadcastingHostInfo(true, 80, 100, 10, 5, [], "mcu-1");

        // UpdateStress rejects 150 with ArgumentOutOfRangeException. The object stays usable
        // afterwards: 50 is accepted and becomes CurrentCpuUsage.
        Assert.Throws<ArgumentOutOfRangeException>(() => host.UpdateStress(150));
        host.UpdateStress(50);

        Assert.Equal(50, host.CurrentCpuUsage);
    }
}
