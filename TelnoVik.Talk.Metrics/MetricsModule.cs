/*
 * Registers the HTTP client factory and one shared MetricsService that posts or logs metrics.
 */
using Backyard.Modules;
using Microsoft.Extensions.DependencyInjection;

namespace TelnoVik.Talk.Metrics;

public class MetricsModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.AddHttpClient();
        dependencies.AddSingleton<IMetricsService, MetricsService>();
    }
}
