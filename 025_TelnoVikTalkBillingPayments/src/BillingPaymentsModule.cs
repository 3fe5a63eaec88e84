/*
 * Registers the payments client for dependency injection, after the Kontur infrastructure module,
 * so consumers resolve one shared IBillingPaymentsClient.
 */
using Backyard.Modules;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.Billing.Payments.Client;
using Talk.Platform.Common.Configuration;
using TelnoVik.Talk.KonturInfrastructure;

namespace TelnoVik.Talk.Billing.Payments;

/// <summary>
/// Модуль для интеграции с системой "Платежи".
/// </summary>
[DependsOn(typeof(KonturInfrastructureModule))]
public class BillingPaymentsModule : IModule
{
    /// <inheritdoc />
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        // The factory runs on first resolution and passes the PaymentsApi client and the throwing
        // stub as type arguments to RegisterOptOnPremSingleton.
        dependencies.AddSingleton<IBillingPaymentsClient>(x => x.RegisterOptOnPremSingleton<IBillingPaymentsClient, BillingPaymentsClient, NotImplementedBillingPaymentsClient>());
    }
}
