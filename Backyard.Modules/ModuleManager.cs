/*
 * Walks DependsOn attributes depth-first from a startup module, creating each module once and only
 * after its dependencies, and letting it register services. Modules are kept in that order, so
 * StartAsync starts dependencies first. Only Module subclasses have a start step, and Configure
 * must run before StartAsync.
 */
using System.Reflection;
using Backyard.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Backyard.Modules;

public class ModuleManager
{
    private readonly IServiceCollection _services;
    private readonly IServiceProviderFactory<IServiceCollection> _serviceProviderFactory;
    private readonly ModuleManagerConfiguration _configuration;
    private readonly List<IModule> _modules = new();
    private readonly HashSet<Type> _visited = new();

    public ModuleManager(
        IServiceCollection services,
        IServiceProviderFactory<IServiceCollection> serviceProviderFactory,
        ModuleManagerConfiguration? configuration = null)
    {
        _services = services;
        _serviceProviderFactory = serviceProviderFactory;
        _configuration = configuration ?? new ModuleManagerConfiguration();
    }

    public void Configure<TStartupModule>() where TStartupModule : IModule, new()
    {
        _services.AddSingleton(this);
        Visit(typeof(TStartupModule));
    }

    public async Task StartAsync(IServiceProvider serviceProvider, CancellationToken cancellationToken)
    {
        foreach (var module in _modules.OfType<Module>())
            await module.StartAsync(serviceProvider, cancellationToken);
    }

    private void Visit(Type moduleType)
    {
        // The type is marked before its dependencies are walked, so a cycle stops instead of
        // recursing forever; a module in a cycle is then configured before one it depends on.
        if (!_visited.Add(moduleType))
            return;

        foreach (var attribute in moduleType.GetCustomAttributes<DependsOnAttribute>())
        foreach (var dependency in attribute.Dependencies)
            Visit(dependency);

        var module = (IModule)Activator.CreateInstance(moduleType)!;
        module.ConfigureDependencies(_services);
        _modules.Add(module);
    }
}
