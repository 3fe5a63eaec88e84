/*
 * Checks that configuring BillingPaymentsModule through ModuleManager registers a different
 * IBillingPaymentsClient depending on ASPNETCORE_ENVIRONMENT, which is set before the module is
 * configured. Production gets BillingPaymentsClient and OnPremProduction gets
 * NotImplementedBillingPaymentsClient. Portal service settings with a random API key are
 * registered before the module.
 */
using Backyard.Modules;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.Billing.Payments.Client;
using TelnoVik.Talk.KonturInfrastructure.Extensions;

namespace TelnoVik.Talk.Billing.Payments.Tests;

public class BillingPaymentsModuleTests
{
    [Theory]
    [InlineData("Production", typeof(BillingPaymentsClient))]
    [InlineData("OnPremProduction", typeof(NotImplementedBillingPaymentsClient))]
    public void Module_registers_the_payments_client_or_its_on_prem_twin(string environment, Type expected)
    {
        // The variable is process-wide and stays set after the test ends.
        Environment.SetEnvironmentVariable("ASPNETCORE_ENVIRONMENT", environment);
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?> { ["PortalService:PortalApiKey"] = Guid.NewGuid().ToString() }).Build();
        var services = new ServiceCollection().AddPortalServiceSettings(configuration);
        new ModuleManager(services, new DefaultServiceProviderFactory()).Configure<BillingPaymentsModule>();

        Assert.IsType(expected, services.BuildServiceProvider().GetRequiredService<IBillingPaymentsClient>());
    }
}
