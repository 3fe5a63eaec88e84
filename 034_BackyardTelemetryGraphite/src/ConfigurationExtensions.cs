/*
 * Registers a delegate that fills GraphiteTelemetryConfiguration through the options pattern and
 * returns the same collection so calls can be chained.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Backyard.Telemetry.Graphite;

public static class ConfigurationExtensions
{
    [Obsolete("Использовать System.Diagnostics.Metrics с OpenTelemetry, будет убрано в v4")]
    public static IServiceCollection ConfigureGraphite(
        this IServiceCollection services,
        Action<GraphiteTelemetryConfiguration> configureAction
    )
    {
        return services.Configure(configureAction);
    }
}
