/*
 * Builds the StatsD client from configuration. It makes a dotted path prefix from the environment,
 * project and service names, pairs it with the configured host and port, and wraps the pooled
 * client in scopes.
 */
using Microsoft.Extensions.Options;
using TelnoVik.Graphite.Client;
using System.Net;

namespace Backyard.Telemetry.Graphite;

internal class StatsDClientFactory
{
    private readonly GraphiteTelemetryConfiguration _config;

    public StatsDClientFactory(IOptions<GraphiteTelemetryConfiguration> config)
    {
        // The options value is read once here, so Create uses configuration as it stood at
        // construction.
        _config = config.Value;
    }


    public IStatsDClient Create()
    {
        var prefix = BuildPrefix(_config);
        var endpoint = new DnsEndPoint(_config.GraphiteHost, _config.GraphitePort);
        var topology = new GraphiteTopology(_config.GraphiteEnableMetrics, prefix, endpoint);
        // Scopes the client under a shared segment and a per-machine segment.
        return new PooledStatsDClient(topology).WithScopes("Total", $"PerMachine.{Environment.MachineName}");
    }

    private static string BuildPrefix(GraphiteTelemetryConfiguration settings)
    {
        var env = settings.Environment.GetDefinedEnvironment();
        var project = NormalizeName(settings.ProjectName);
        var service = NormalizeName(settings.ServiceName);
        // Example: project "Shop.Api" and service "Orders" give
        // "LANLEDOR.Backyard.<env>.Shop_Api.Orders".
        return $"LANLEDOR.Backyard.{env}.{project}.{service}";
    }

    /// <summary>
    /// Dots separate path segments, so a dot inside a name would otherwise split it into extra
    /// segments.
    /// </summary>
    private static string NormalizeName(string source) => source.Replace('.', '_');
}
