/*
 * Registers this whiteboard host in a repository and refreshes its CPU and memory utilization and
 * last-activity time every five seconds. It deletes the record when the service stops. The
 * constructor subscribes a MeterListener to the "container." instruments of the
 * resource-monitoring meter and caches each instrument's latest double reading by name.
 * ExecuteAsync runs registration, then the update loop until cancellation, then unregistration, in
 * that order. Each update polls the observable instruments before reading the cache, and a metric
 * that has not reported reads as 0.
 */
using System.Diagnostics.Metrics;

using Backyard.Data;

using Microsoft.Extensions.Logging;

using MongoDB.Driver;

using TelnoVik.Talk.Common.Extensions;
using TelnoVik.Talk.Common.Host.BackgroundService;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Whiteboards.Common.Host.Entities;
using TelnoVik.Talk.Whiteboards.Server.Configuration;

namespace TelnoVik.Talk.Whiteboards.Server.Activity;

public class WhiteboardsHostActivityHostedService : StopDependsBackgroundService
{
    private readonly WhiteboardHostConfiguration _configuration;
    private readonly IExtendedRepository<WhiteboardHost> _repository;
    private readonly ILogger<WhiteboardsHostActivityHostedService> _logger;

    private static readonly TimeSpan UpdateResourcesInterval = TimeSpan.FromSeconds(5);
    private readonly PeriodicTimer _updateResourcesTimer = new(UpdateResourcesInterval);
    private const string RmMeterName = "Microsoft.Extensions.Diagnostics.ResourceMonitoring";

    private readonly Meter _meter = new(RmMeterName);
    private readonly MeterListener _meterListener = new();
    /// <summary>
    /// Maps an instrument name to its most recent reading; each new measurement overwrites the
    /// previous one.
    /// </summary>
    private readonly Dictionary<string, double> _metrics = new();

    public WhiteboardsHostActivityHostedService(
        WhiteboardHostConfiguration configuration,
        IExtendedRepository<WhiteboardHost> repository,
        ILogger<WhiteboardsHostActivityHostedService> logger)
    {
        _configuration = configuration;
        _repository = repository;
        _logger = logger;

        // Called for each published instrument; only "container." instruments of the
        // resource-monitoring meter get measurement events.
        _meterListener.InstrumentPublished = (instrument, listener) =>
        {
            if (instrument.Meter.Name == RmMeterName && instrument.Name.StartsWith("container."))
                listener.EnableMeasurementEvents(instrument);
        };
        _meterListener.SetMeasurementEventCallback<double>((instrument, value, _, _) =>
        {
            if (instrument.Meter.Name == RmMeterName)
                _metrics[instrument.Name] = value;
        });

        // Starting after both callbacks are assigned lets the publish callback also see
        // instruments that already exist.
        _meterListener.Start();
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        var hostInfo = await RegisterHost();

        await ActualizeUtilizationLoop(hostInfo, stoppingToken);

        // Reached only after the loop ends on cancellation, so the record is deleted once the host
        // stops updating it.
        await UnregisterHost(hostInfo);
    }

    private async Task UnregisterHost(WhiteboardHost hostInfo)
    {
        _logger.LogInformation("Удаление регистрации хоста {hostAddress}", hostInfo.HostAddress);
        await _repository.DeleteAsync(hostInfo);
    }

    private async Task ActualizeUtilizationLoop(WhiteboardHost hostInfo, CancellationToken stoppingToken)
    {
        while (!stoppingToken.IsCancellationRequested)
        {
            try
            {
                // When stopping, this wait throws OperationCanceledException, which the catch
                // below turns into a loop exit.
                await _updateResourcesTimer.WaitForNextTickAsync(stoppingToken);

                UpdateHostInfo(hostInfo);
                await _repository.UpdateAsync(hostInfo, stoppingToken);
            }
            catch (OperationCanceledException)
            {
                break;
            }
            catch (MongoException e)
            {
                // Database errors are logged and the loop goes on, so the next tick retries the
                // update.
                _logger.LogError(e, "Произошла ошибка во время обновления метаданных хоста досок в базе данных");
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Произошла ошибка во время обновления метаданных хоста досок");
            }
        }
    }

    private async Task<WhiteboardHost> RegisterHost()
    {
        var hostInfo = GetHostInfo();

        _logger.LogInformation("Регистрация хоста {hostAddress}", hostInfo.HostAddress);
        await _repository.AddAsync(hostInfo);

        return hostInfo;
    }

    private WhiteboardHost GetHostInfo()
    {
        var hostInfo = new WhiteboardHost
        {
            HostAddress = _configuration.HostAddress,
            Cpu = new WhiteboardHostCpuInfo(),
            Memory = new WhiteboardHostMemoryInfo()
        };

        // Fills utilization before insertion, so the first stored record already carries real
        // readings.
        UpdateHostInfo(hostInfo);

        return hostInfo;
    }

    private void UpdateHostInfo(WhiteboardHost hostInfo)
    {
        // Polls the observable instruments, which runs the measurement callback and refreshes
        // _metrics before it is read below.
        _meterListener.RecordObservableInstruments();

        hostInfo.LastActivityTime = DateTime.UtcNow;

        // GetValueOrDefault yields 0 for a metric not yet reported, such as when resource
        // monitoring is not running.
        hostInfo.Cpu.Utilization = new WhiteboardHostCpuUtilization(
            _metrics.GetValueOrDefault("container.cpu.request.utilization"),
            _metrics.GetValueOrDefault("container.cpu.limit.utilization"));

        hostInfo.Memory.Utilization = new WhiteboardHostMemoryUtilization(
            _metrics.GetValueOrDefault("container.memory.limit.utilization"));
    }

    public override void Dispose()
    {
        _meter.Dispose();
        _meterListener.Dispose();
        _updateResourcesTimer.Dispose();
        base.Dispose();
    }
}
