/*
 * Binds the "Metrics" section to MetricsSettings through the shared AddOptions extension from the
 * common library.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.Common.Extensions;

namespace TelnoVik.Talk.Metrics.Extensions;

public static class MetricsConfigurationExtensions
{
    public static IServiceCollection AddMetricsSettings(this IServiceCollection dependencies, IConfiguration configuration) =>
        dependencies.AddOptions<MetricsSettings>(configuration, MetricsSettings.SectionName);
}
