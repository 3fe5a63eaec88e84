/*
 * Checks that BillingProvisioningModule chooses its provisioning client by hosting environment:
 * BillingProvisioningClient in Production and NotImplementedBillingProvisioningClient in
 * OnPremProduction. Each case sets the environment variable, configures the module over portal and
 * billing settings and resolves the client type.
 */
using Backyard.Modules;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.KonturInfrastructure.Extensions;
using TelnoVik.Talk.Platform.Billing.Extensions;
using TelnoVik.Talk.Platform.Billing.Provisioning.Client;

namespace TelnoVik.Talk.Platform.Billing.Provisioning.Tests;

public class BillingProvisioningModuleTests
{
    [Theory]
    [InlineData("Production", typeof(BillingProvisioningClient))]
    [InlineData("OnPremProduction", typeof(NotImplementedBillingProvisioningClient))]
    public void Module_registers_the_provisioning_client_or_its_on_prem_twin(string environment, Type expected)
    {
        // The variable is process-wide and must be set before the module configures its services;
        // it stays set for anything else that runs later in the same process.
        Environment.SetEnvironmentVariable("ASPNETCORE_ENVIRONMENT", environment);
        // The values only need to bind; no request is sent, because the test just resolves the
        // client.
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["PortalService:PortalApiKey"] = Guid.NewGuid().ToString(),
            ["Billing:ApiUrl"] = "http://127.0.0.1:18120/",
        }).Build();
        var services = new ServiceCollection().AddPortalServiceSettings(configuration).AddBillingSettings(configuration);
        // Configure runs the module's registrations over this collection, which already holds the
        // portal and billing settings it reads.
        new ModuleManager(services, new DefaultServiceProviderFactory()).Configure<BillingProvisioningModule>();

        Assert.IsType(expected, services.BuildServiceProvider().GetRequiredService<IBillingProvisioningClient>());
    }
}
