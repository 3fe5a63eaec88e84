/*
 * Background service that, on StopAsync, first awaits each service mapped in
 * HostedServiceStopDependenciesMap to stop before it, then stops itself. The lock caches one stop
 * task, so repeated or concurrent calls share it and later calls' tokens are ignored.
 */
namespace TelnoVik.Talk.Common.Host.BackgroundService;

public abstract class StopDependsBackgroundService : Microsoft.Extensions.Hosting.BackgroundService
{
    private readonly object _stopLock = new();
    private Task? _stopTask;

    public override Task StopAsync(CancellationToken cancellationToken)
    {
        lock (_stopLock)
            return _stopTask ??= StopAfterDependencies(cancellationToken);
    }

    private async Task StopAfterDependencies(CancellationToken cancellationToken)
    {
        foreach (var service in HostedServiceStopDependenciesMap.GetStopsAfter(this))
            await service.StopAsync(cancellationToken);
        await base.StopAsync(cancellationToken);
    }
}
