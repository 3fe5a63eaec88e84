/*
 * A background service that reports the number of open WebSocket connections as a gauge, named
 * with the configured prefix and "Connected". It sends the value once a minute until the host
 * stops.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using TelnoVik.Talk.TelemetryMetrics;

namespace TelnoVik.Talk.WebSockets;

public class WsConnectionsMetricSender : BackgroundService
{
    public WsConnectionsMetricSender(
        string metricPrefix,
        WsConnectionManager connectionManager,
        ITelemetryMetricsService metricsService,
        ILogger<WsConnectionsMetricSender> logger)
    {
        _metricPrefix = metricPrefix;
        _connectionManager = connectionManager;
        _metricsService = metricsService;
        _logger = logger;
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        var sendMetricTimer = new PeriodicTimer(_sendMetricInterval);
        try
        {
            while (!stoppingToken.IsCancellationRequested)
            {
                // The first value is sent one full interval after start. When the host stops, this
                // throws OperationCanceledException, which the outer catch absorbs to end the loop
                // quietly.
                await sendMetricTimer.WaitForNextTickAsync(stoppingToken);
                try
                {
                    // A failed send is logged and the loop continues. The filter lets cancellation
                    // pass through to the outer catch instead.
                    _metricsService.Send(TelemetryMetric.Create(_metricPrefix, "Connected", _connectionManager.Count, TelemetryMetricType.Gauge));
                }
                catch (Exception ex) when (ex is not OperationCanceledException)
                {
                    _logger.LogError(ex, "Произошла непредвиденная ошибка");
                }
            }
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Произошла непредвиденная ошибка");
        }
    }

    private readonly string _metricPrefix;
    private readonly WsConnectionManager _connectionManager;
    private readonly ITelemetryMetricsService _metricsService;
    private readonly ILogger<WsConnectionsMetricSender> _logger;
    private readonly TimeSpan _sendMetricInterval = TimeSpan.FromMinutes(1);
}
