/*
 * Creates the ITelemetryClient that the module registers as a singleton. In Development it warns
 * and returns a NoOpTelemetryClient; otherwise it returns a TelemetryClient that shares the
 * singleton StatsD client and configuration. A missing logger factory falls back to the null one,
 * so both clients still get loggers.
 */
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;
using TelnoVik.Graphite.Client;

namespace Backyard.Telemetry.Graphite;

internal class TelemetryClientFactory
{
    private readonly GraphiteTelemetryConfiguration _config;
    private readonly IStatsDClient _statsDClient;
    private readonly ILoggerFactory _loggerFactory;
    private readonly ILogger _logger;

    public TelemetryClientFactory(
        IOptions<GraphiteTelemetryConfiguration> config,
        IStatsDClient statsDClient,
        ILoggerFactory? loggerFactory = null
    )
    {
        _config = config.Value;
        _statsDClient = statsDClient;
        _loggerFactory = loggerFactory ?? NullLoggerFactory.Instance;
        _logger = _loggerFactory.CreateLogger<TelemetryClientFactory>();
    }


    public ITelemetryClient Create()
    {
        // Only Development is excluded; every other environment value gets a real client.
        if (_config.Environment == HostingEnvironment.Development)
        {
            _logger.InvalidSendingEnvironment(_config.Environment);
            var noOp = _loggerFactory.CreateLogger<NoOpTelemetryClient>();
            return new NoOpTelemetryClient(false, noOp);
        }

        var telemetryLogger = _loggerFactory.CreateLogger<TelemetryClient>();
        return new TelemetryClient(_statsDClient, _config, telemetryLogger);
    }
}
