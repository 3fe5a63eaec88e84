/*
 * A module that can also run startup work. StartAsync does nothing unless overridden, and
 * ModuleManager.StartAsync calls it with the built service provider.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Backyard.Modules;

public abstract class Module : IModule
{
    public abstract void ConfigureDependencies(IServiceCollection dependencies);

    public virtual Task StartAsync(IServiceProvider serviceProvider, CancellationToken cancellationToken) =>
        Task.CompletedTask;
}
