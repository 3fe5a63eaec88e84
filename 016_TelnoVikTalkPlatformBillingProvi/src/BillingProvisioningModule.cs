/*
 * Registers IBillingProvisioningClient as a singleton whose instance comes from
 * RegisterOptOnPremSingleton, which receives both the HTTP-backed BillingProvisioningClient and
 * NotImplementedBillingProvisioningClient and picks one.
 */
using Backyard.Modules;

using Microsoft.Extensions.DependencyInjection;

using TelnoVik.Talk.Platform.Billing.Provisioning.Client;

using Talk.Platform.Common.Configuration;

namespace TelnoVik.Talk.Platform.Billing.Provisioning;

public class BillingProvisioningModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.AddSingleton<IBillingProvisioningClient>(sp => sp.RegisterOptOnPremSingleton<
            IBillingProvisioningClient,
            BillingProvisioningClient,
            NotImplementedBillingProvisioningClient>());
    }
}
