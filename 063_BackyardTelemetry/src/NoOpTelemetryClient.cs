/*
 * Telemetry client that sends nothing; when constructed with logMetrics true, each metric becomes
 * a Debug log entry instead.
 */
using Microsoft.Extensions.Logging;

namespace Backyard.Telemetry;

public class NoOpTelemetryClient : ITelemetryClient
{
    private readonly bool _logMetrics;
    private readonly ILogger<NoOpTelemetryClient> _logger;

    public NoOpTelemetryClient(bool logMetrics, ILogger<NoOpTelemetryClient> logger)
    {
        _logMetrics = logMetrics;
        _logger = logger;
    }

    public void Send(Metric metric)
    {
        // With logMetrics false, Send does no work; tags are never logged.
        if (_logMetrics)
            _logger.SkippedMetric(metric.Type, metric.MetricPrefix, metric.Key, metric.Value);
    }
}
