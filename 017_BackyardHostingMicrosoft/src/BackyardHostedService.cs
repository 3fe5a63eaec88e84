/*
 * Bridges the generic host to Backyard modules: host start starts the ModuleManager with the
 * service provider and host token, and host stop does nothing.
 */
using Backyard.Modules;
using Microsoft.Extensions.Hosting;

namespace Backyard.Hosting.Microsoft;

[Obsolete("Запуск фоновых процессов Backyard теперь реализован через регистрацию IHostedService. Будет убрано в v4")]
public class BackyardHostedService : IHostedService
{
    private readonly ModuleManager _manager;
    private readonly IServiceProvider _serviceProvider;

    public BackyardHostedService(ModuleManager manager, IServiceProvider serviceProvider)
    {
        _manager = manager;
        _serviceProvider = serviceProvider;
    }

    public Task StartAsync(CancellationToken cancellationToken)
    {
        return _manager.StartAsync(_serviceProvider, cancellationToken);
    }

    public Task StopAsync(CancellationToken cancellationToken)
    {
        // No call reaches the manager on shutdown, so modules are not stopped through this
        // service.
        return Task.CompletedTask;
    }
}
