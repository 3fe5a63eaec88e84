/*
 * Registers the billing abonents client as a singleton, letting RegisterOptOnPremSingleton choose
 * between BillingAbonentsClient and the throwing NotImplementedBillingAbonentsClient.
 */
using Microsoft.Extensions.DependencyInjection;

using Backyard.Modules;

using TelnoVik.Talk.KonturInfrastructure;
using TelnoVik.Talk.Platform.Billing.Abonents.Client;
using Talk.Platform.Common.Configuration;

namespace TelnoVik.Talk.Platform.Billing.Abonents;

[DependsOn(typeof(KonturInfrastructureModule))]
public class BillingAbonentsModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        // Because the registration is a singleton, this factory runs at most once per container.
        dependencies.AddSingleton<IBillingAbonentsClient>(sp => sp.RegisterOptOnPremSingleton<IBillingAbonentsClient, BillingAbonentsClient, NotImplementedBillingAbonentsClient>());
    }
}
