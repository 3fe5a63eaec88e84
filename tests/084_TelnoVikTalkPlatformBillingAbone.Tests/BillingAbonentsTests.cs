using System.Net.Http.Json;
using Backyard.Modules;
using BillingStandIn;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.KonturInfrastructure.Configuration;
using TelnoVik.Talk.KonturInfrastructure.Extensions;
using TelnoVik.Talk.Platform.Billing.Abonents.Client;

namespace TelnoVik.Talk.Platform.Billing.Abonents.Tests;

public class BillingAbonentsTests
{
    /// <summary>
    /// Port 0 lets the operating system choose a free port, and the tests read the bound address
    /// back from Urls.
    /// </summary>
    private static readonly WebApplication StandIn = BillingStandInServer.Start("http://127.0.0.1:0");

    /// <summary>The abonents services are found through a cluster configuration of this test's own, pointing at its stand-in.</summary>
    static BillingAbonentsTests()
    {
        var root = Directory.CreateTempSubdirectory("billing-cluster-config").FullName;
        Directory.CreateDirectory(Path.Combine(root, "service-discovery", "default"));
        foreach (var service in new[] { "Billy.AbonentsApi", "Billy.Abonents.AbonentsApiV2" })
            File.WriteAllText(Path.Combine(root, "service-discovery", "default", service), StandIn.Urls.First() + "/");
        Environment.SetEnvironmentVariable("CLUSTER_CONFIG_ROOT", root);
    }

    [Theory]
    [InlineData("Production", typeof(BillingAbonentsClient))]
    [InlineData("OnPremProduction", typeof(NotImplementedBillingAbonentsClient))]
    public void Module_registers_the_abonents_client_or_its_on_prem_twin(string environment, Type expected)
    {
        // The environment variable is process-wide, so it is set right before the module is
        // configured. Production yields BillingAbonentsClient and OnPremProduction yields the
        // not-implemented twin.
        Environment.SetEnvironmentVariable("ASPNETCORE_ENVIRONMENT", environment);
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?> { ["PortalService:PortalApiKey"] = Guid.NewGuid().ToString() }).Build();
        var services = new ServiceCollection().AddPortalServiceSettings(configuration);
        new ModuleManager(services, new DefaultServiceProviderFactory()).Configure<BillingAbonentsModule>();

        Assert.IsType(expected, services.BuildServiceProvider().GetRequiredService<IBillingAbonentsClient>());
    }

    [Theory]
    [InlineData(new[] { "vip", "корпоративный" }, true)]
    [InlineData(new[] { "Корпоративный" }, false)]
    [InlineData(null, null)]
    public async Task Corporate_check_reads_the_abonents_marks(string[]? marks, bool? expected)
    {
        var accountId = Guid.NewGuid();
        if (marks != null)
        {
            using var http = new HttpClient { BaseAddress = new Uri(StandIn.Urls.First()) };
            (await http.PostAsJsonAsync("standin/abonents", new { id = Guid.NewGuid(), accountId, type = "legal", name = "Рога и копыта", marks })).EnsureSuccessStatusCode();
        }
        var client = new BillingAbonentsClient(new PortalServiceConfiguration { PortalApiKey = Guid.NewGuid().ToString() }, null!);

        Assert.Equal(expected, await client.IsCorp(accountId));
    }
}
