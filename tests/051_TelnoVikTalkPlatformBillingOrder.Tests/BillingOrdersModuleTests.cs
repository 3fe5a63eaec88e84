/*
 * Checks that BillingOrdersModule picks its IBillingOrdersApiClient implementation from the
 * hosting environment name.
 */
using Backyard.Modules;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.KonturInfrastructure.Extensions;
using TelnoVik.Talk.Platform.Billing.Orders.Client;

namespace TelnoVik.Talk.Platform.Billing.Orders.Tests;

public class BillingOrdersModuleTests
{
    [Theory]
    [InlineData("Production", typeof(BillingOrdersApiClient))]
    [InlineData("OnPremProduction", typeof(NotImplementedBillingOrdersApiClient))]
    public void Module_registers_the_orders_client_or_its_on_prem_twin(string environment, Type expected)
    {
        // Process-wide and set before the module is configured. As the rows expect, Production
        // gives the regular client and OnPremProduction the not-implemented one.
        Environment.SetEnvironmentVariable("ASPNETCORE_ENVIRONMENT", environment);
        // Any api key satisfies the portal settings, so a random GUID is used.
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?> { ["PortalService:PortalApiKey"] = Guid.NewGuid().ToString() }).Build();
        var services = new ServiceCollection().AddPortalServiceSettings(configuration);
        new ModuleManager(services, new DefaultServiceProviderFactory()).Configure<BillingOrdersModule>();

        Assert.IsType(expected, services.BuildServiceProvider().GetRequiredService<IBillingOrdersApiClient>());
    }
}
