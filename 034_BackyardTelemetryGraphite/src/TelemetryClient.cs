/*
 * Sends one Metric through the StatsD client. A call is dropped when metrics are disabled or the
 * type is undefined. Otherwise it builds a dotted name from the key and path tags, scopes the
 * client by the metric's prefix, dispatches on the type and logs the sent value at Debug.
 */
using System.Diagnostics;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using TelnoVik.Graphite.Client;

namespace Backyard.Telemetry.Graphite;

internal class TelemetryClient : ITelemetryClient
{
    private readonly IStatsDClient _statsDClient;
    private readonly GraphiteTelemetryConfiguration _configuration;
    private readonly ILogger<TelemetryClient> _logger;

    public TelemetryClient(
        IStatsDClient statsDClient,
        GraphiteTelemetryConfiguration configuration,
        ILogger<TelemetryClient>? logger = null
    )
    {
        _statsDClient = statsDClient;
        _configuration = configuration;
        _logger = logger ?? NullLogger<TelemetryClient>.Instance;
    }


    public void Send(Metric metric)
    {
        if (!_configuration.GraphiteEnableMetrics)
            return;

        // Undefined enum values are logged and dropped here, so the default branch is reached only
        // by a defined type that none of the cases handles.
        if (!Enum.IsDefined(metric.Type))
        {
            _logger.UnknownMetricType();
            return;
        }

        var metricName = BuildMetricName(metric);

        var prefixedClient = _statsDClient.WithScopes(metric.MetricPrefix);

        switch (metric.Type)
        {
            case MetricType.Timing:
                prefixedClient.Timing(metricName, metric.Value);
                break;
            case MetricType.Counting:
                prefixedClient.Increment(metricName, (int)metric.Value);
                break;
            case MetricType.Dispersion:
                // The argument is never positive: 5 becomes -5 and -3 stays -3.
                prefixedClient.Decrement(metricName, (int)(metric.Value < 0 ? metric.Value : -metric.Value));
                break;
            default:
                throw new UnreachableException();
        }

        _logger.SentMetric(metric.Type, metric.MetricPrefix, metricName, metric.Value);
    }

    /// <summary>
    /// Example: key "requests" with tags GET (in path) and host (not in path) gives "requests.GET".
    /// With null tags the key is returned as is, even if empty.
    /// </summary>
    private static string BuildMetricName(Metric metric)
    {
        if (metric.Tags is null)
            return metric.Key;

        var tagParts = metric.Tags
            .Where(t => t.UseInPath)
            .Select(t => t.Value);

        if (!string.IsNullOrEmpty(metric.Key))
            tagParts = tagParts.Prepend(metric.Key);

        return string.Join('.', tagParts);
    }
}
