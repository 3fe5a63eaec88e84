/*
 * Registers telemetry and Graphite settings and configures OpenTelemetry logging and tracing. The
 * logging and tracing helpers read TelemetrySettings straight from configuration at setup time
 * rather than through the options registered by AddTelemetrySettings.
 */
using Backyard.Telemetry;
using Backyard.Telemetry.Graphite;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Hosting;
using OpenTelemetry;
using OpenTelemetry.Logs;
using OpenTelemetry.Resources;
using OpenTelemetry.Trace;
using TelnoVik.Talk.Common.Extensions;

namespace TelnoVik.Talk.TelemetryMetrics.Extensions;

public static class TelemetryConfigurationExtensions
{
    public static IServiceCollection AddTelemetrySettings(this IServiceCollection dependencies, IConfiguration configuration) =>
        dependencies.AddOptions<TelemetrySettings>(configuration, TelemetrySettings.SectionName);

    /// <summary>
    /// Binds the "Graphite" section; the environment and, when unset, the service name come from
    /// the host.
    /// </summary>
    public static IServiceCollection AddGraphiteTelemetrySettings(this IServiceCollection dependencies, IConfiguration configuration, IHostEnvironment hostEnvironment)
    {
        dependencies.AddOptions<GraphiteTelemetryConfiguration>()
                    .Configure(settings =>
                    {
                        // Matched ignoring case; any name that does not parse falls back to
                        // Development.
                        settings.Environment = Enum.TryParse<HostingEnvironment>(hostEnvironment.EnvironmentName, true, out var environment)
                            ? environment
                            : HostingEnvironment.Development;
                        // Configure runs before Bind, so an Environment or ServiceName given in
                        // the Graphite section overrides the host values.
                        settings.ServiceName = hostEnvironment.ApplicationName;
                    })
                    .Bind(configuration.GetSection("Graphite"));
        return dependencies;
    }

    /// <summary>
    /// Sends the application's logs through OpenTelemetry too, with scopes, under the configured
    /// service name.
    /// </summary>
    public static OpenTelemetryBuilder ConfigureTalkLogging(this OpenTelemetryBuilder builder, IConfiguration configuration, IServiceCollection services)
    {
        var settings = GetTelemetrySettings(configuration);
        // Without a service name the resource is left as the SDK builds it.
        if (!string.IsNullOrEmpty(settings.ServiceName))
            builder.ConfigureResource(resource => resource.AddService(settings.ServiceName));
        // The first callback leaves the logger provider builder unchanged; only the logger options
        // are set.
        return builder.WithLogging(_ => { }, options =>
        {
            options.IncludeScopes = true;
            options.IncludeFormattedMessage = true;
        });
    }

    /// <summary>
    /// Traces the activities of TelemetryInstrumentation, sampled by TracingSampleRatio, and
    /// registers the instrumentation for injection.
    /// </summary>
    public static TracerProviderBuilder AddTelemetryInstrumentation(this TracerProviderBuilder builder, IConfiguration configuration, IServiceCollection services)
    {
        // TryAdd keeps any instrumentation registered earlier, so repeated calls register one.
        services.TryAddSingleton<TelemetryInstrumentation>();
        var settings = GetTelemetrySettings(configuration);
        // ParentBased follows the caller's decision when a parent span exists; root spans are kept
        // at TracingSampleRatio, so 0.1 keeps about one in ten.
        return builder.AddSource(TelemetryInstrumentation.ActivitySourceName)
                      .SetSampler(new ParentBasedSampler(new TraceIdRatioBasedSampler(settings.TracingSampleRatio)));
    }

    /// <summary>
    /// A missing section gives the settings type's defaults.
    /// </summary>
    private static TelemetrySettings GetTelemetrySettings(IConfiguration configuration) =>
        configuration.GetSection(TelemetrySettings.SectionName).Get<TelemetrySettings>() ?? new TelemetrySettings();
}
