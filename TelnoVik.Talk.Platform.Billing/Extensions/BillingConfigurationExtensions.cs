/*
 * Registers the billing settings by passing the configuration and the "Billing" section name to
 * the options helper of the common extensions; callers read them as BillingConfiguration options.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.Common.Extensions;
using TelnoVik.Talk.Platform.Billing.Common.Configuration;

namespace TelnoVik.Talk.Platform.Billing.Extensions;

public static class BillingConfigurationExtensions
{
    public static IServiceCollection AddBillingSettings(this IServiceCollection dependencies, IConfiguration configuration) =>
        dependencies.AddOptions<BillingConfiguration>(configuration, BillingConfiguration.SectionName);
}
