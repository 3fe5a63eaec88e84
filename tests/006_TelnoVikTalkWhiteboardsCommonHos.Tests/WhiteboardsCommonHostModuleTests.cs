/*
 * Checks the whiteboard host module's Mongo repository for WhiteboardHost. The test wires services
 * by hand against a database with a random name. Adding a host without an Id must give it an
 * ObjectId string. Reading it back must keep the address and CPU utilization, and Memory
 * utilization must stay null.
 */
using Backyard.Data;
using Backyard.Data.MongoDb;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using MongoDB.Bson;
using MongoDB.Driver;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Whiteboards.Common.Host.Entities;

namespace TelnoVik.Talk.Whiteboards.Common.Host.Tests;

public class WhiteboardsCommonHostModuleTests
{
    [Fact]
    public async Task HostRepository_StoresHostWithGeneratedObjectId_AndUtilization()
    {
        var url = new MongoUrlBuilder(Environment.GetEnvironmentVariable("MONGO_URL") ?? "mongodb://127.0.0.1:27017/?directConnection=true")
        {
            DatabaseName = "whiteboard_hosts_tests_" + IdGenerator.Generate(8)
        };
        var configuration = new ConfigurationBuilder()
                            .AddInMemoryCollection(new Dictionary<string, string?> { ["MongoDb:CommonConnectionString"] = url.ToString() })
                            .Build();
        var services = new ServiceCollection().AddLogging();
        new MongoDbModule().ConfigureDependencies(services);
        services.AddMongoDbContext(configuration);
        new WhiteboardsCommonHostModule().ConfigureDependencies(services);
        var hosts = services.BuildServiceProvider().GetRequiredService<IExtendedRepository<WhiteboardHost>>();

        var host = new WhiteboardHost { HostAddress = "127.0.0.1:5000", Cpu = new() { Utilization = new(40, 20) } };
        await hosts.AddAsync(host);

        // AddAsync is expected to fill host.Id itself, in ObjectId format.
        Assert.True(ObjectId.TryParse(host.Id, out _));
        var stored = await hosts.GetById(host.Id!);
        Assert.Equal("127.0.0.1:5000", stored!.HostAddress);
        // Compares the stored CPU utilization with a new (40, 20) value using Assert.Equal.
        Assert.Equal(new WhiteboardHostCpuUtilization(40, 20), stored.Cpu.Utilization);
        // Memory was never set, so its utilization must come back as null.
        Assert.Null(stored.Memory.Utilization);
    }
}
