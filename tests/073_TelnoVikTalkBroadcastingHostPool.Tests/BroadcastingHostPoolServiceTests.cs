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

public class BroadcastingHostPoolServiceTests
{
    [Fact]
    public async Task HostPool_CountsFreeMcus_AndListsConnectedHosts()
    {
        var url = new MongoUrlBuilder(Environment.GetEnvironmentVariable("MONGO_URL") ?? "mongodb://127.0.0.1:27017/?directConnection=true")
        {
            DatabaseName = "host_pool_tests_" + IdGenerator.Generate(8)
        };
        var configuration = new ConfigurationBuilder()
                            .AddInMemoryCollection(new Dictionary<string, string?> { ["MongoDb:CommonConnectionString"] = url.ToString() })
                            .Build();
        var services = new ServiceCollection().AddLogging();
        new MongoDbModule().ConfigureDependencies(services);
        new CommonModule().ConfigureDependencies(services);
        services.AddMongoDbContext(configuration).AddAuditLogSettings(configuration);
        new BroadcastingHostPoolModule().ConfigureDependencies(services);
        var pool = services.BuildServiceProvider().GetRequiredService<IBroadcastingHostPoolService>();

        var host = await pool.CreateHost(new BroadcastingHostInfo(true, 80, 100, 10, 5, ["video"], "mcu-1"));
        await pool.UpdateStatistics(host, new BroadcastingHostStatistics(35, 2));
        await pool.SetAsConnectedClientHost("mcu-1");

        Assert.Equal(4, await pool.CalculateAvailableMcuCount());
        Assert.Equal(2, await pool.CalculateActiveMcuCount());
        Assert.Equal("mcu-1", Assert.Single(await pool.GetConnectedClientHosts()).HostName);
    }
}
