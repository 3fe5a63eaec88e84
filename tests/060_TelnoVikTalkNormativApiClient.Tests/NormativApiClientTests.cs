/*
 * Integration test of the production calendar client. It starts the normativ helper and points the
 * client at its port with the matching key and a random cache prefix, then reads a year. It then
 * stops the helper and reads again, showing that the second answer comes from the cache.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Hosting.Internal;
using Normativ.PublicApi.Client.Core.ProductionCalendarModel;
using TelnoVik.Talk.DistributedCache.Extensions;
using TelnoVik.Talk.Normativ.Api.Client.Client;
using TelnoVik.Talk.Normativ.Api.Client.Extensions;
using TelnoVik.Talk.Tests.Shared;
using Vostok.Logging.Abstractions;

namespace TelnoVik.Talk.Normativ.Api.Client.Tests;

/// <summary>
/// Starts stubs/normativ-standin (node) on a free port; needs redis on 127.0.0.1:6379 (or "Cache:RedisConnectionString").
/// </summary>
public class NormativApiClientTests
{
    [Fact]
    public async Task Reads_a_year_of_the_production_calendar_and_caches_it()
    {
        var standIn = await NodeStandIn.Start("normativ-standin", new() { ["NORMATIV_API_KEY"] = "test-normativ-key" });
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["Cache:KeyPrefix"] = $"normativ-test-{Guid.NewGuid():N}:",
            ["Normativ:ApiUrl"] = $"http://127.0.0.1:{standIn.Port}/",
            ["PortalSettings:PortalApiKey"] = "test-normativ-key",
        }).AddEnvironmentVariables().Build();
        // Environment variables are added after the in-memory values, so they take precedence over
        // them.
        var services = new ServiceCollection().AddLogging().AddSingleton<ILog>(new SilentLog());
        services.AddCacheConfiguration(configuration, new HostingEnvironment { ApplicationName = "tests", EnvironmentName = Environments.Development })
                .AddNormativApiClientSettings(configuration);
        // The module is configured directly, without a module manager, after its settings are
        // registered.
        new NormativApiClientModule().ConfigureDependencies(services);
        var client = services.BuildServiceProvider().GetRequiredService<ITalkNormativApiClient>();

        var days = await client.GetProductionCalendarDaysForYear(2024);

        // The year asked for is a leap year, so a full calendar has 366 days.
        Assert.Equal(366, days!.Length);
        Assert.True(days.Single(d => d.Date == new DateTime(2024, 6, 12)).Is(DayAttribute.Holiday));
        Assert.True(days.Single(d => d.Date == new DateTime(2024, 6, 11)).Is(DayAttribute.Reduced));

        // With the helper stopped, a call to it would fail, so matching dates on the second read
        // must come from the cache filled by the first.
        await standIn.DisposeAsync();
        var cached = await client.GetProductionCalendarDaysForYear(2024);

        Assert.Equal(days.Select(d => d.Date), cached!.Select(d => d.Date));
    }
}
