/*
 * Registers the bill client as a singleton whose instance comes from RegisterOptOnPremSingleton,
 * which receives both the working client type and the throwing NotImplemented type as the choices.
 */
using Microsoft.Extensions.DependencyInjection;

using Backyard.Modules;

using Talk.Platform.Common.Configuration;
using TelnoVik.Talk.Platform.Billing.Orders.Client;
using TelnoVik.Talk.KonturInfrastructure;

namespace TelnoVik.Talk.Platform.Billing.Orders;

[DependsOn(typeof(KonturInfrastructureModule))]
public class BillingOrdersModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.AddSingleton<IBillingOrdersApiClient>(sp => sp.RegisterOptOnPremSingleton<IBillingOrdersApiClient, BillingOrdersApiClient, NotImplementedBillingOrdersApiClient>());
    }
}
