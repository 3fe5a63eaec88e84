/*
 * Checks how UseBackyard walks the DependsOn graph and starts modules along with the host. Each
 * marking module registers a ModuleMark carrying its own runtime type. The order of the marks in
 * the container is therefore the order in which the modules were configured.
 */
using Backyard.Hosting.Microsoft;
using Backyard.Modules;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace Backyard.Modules.Tests;

public record ModuleMark(Type Module);

public abstract class MarkingModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies) => dependencies.AddSingleton(new ModuleMark(GetType()));
}

public class StorageModule : MarkingModule;

[DependsOn(typeof(StorageModule))]
public class UsersModule : MarkingModule;

[DependsOn(typeof(StorageModule), typeof(UsersModule))]
public class ChatModule : MarkingModule;

/// <summary>
/// StorageModule is reachable three ways from HostModule, yet it must be configured once, and
/// before UsersModule, ChatModule and HostModule.
/// </summary>
[DependsOn(typeof(ChatModule), typeof(UsersModule))]
public class HostModule : MarkingModule;

public class StartedModule : Module
{
    /// <summary>
    /// The counter is static, so it counts starts across every host built in the process;
    /// Interlocked keeps each increment atomic.
    /// </summary>
    public static int Starts;

    public override void ConfigureDependencies(IServiceCollection dependencies)
    {
    }

    public override Task StartAsync(IServiceProvider serviceProvider, CancellationToken cancellationToken)
    {
        Interlocked.Increment(ref Starts);
        return Task.CompletedTask;
    }
}

public class ModuleGraphTests
{
    [Fact]
    public void UseBackyard_ConfiguresEachModuleOnceWithDependenciesFirst()
    {
        using var host = new HostBuilder().UseBackyard<HostModule>().Build();

        var order = host.Services.GetServices<ModuleMark>().Select(m => m.Module).ToArray();

        Assert.Equal([typeof(StorageModule), typeof(UsersModule), typeof(ChatModule), typeof(HostModule)], order);
        Assert.NotNull(host.Services.GetService<ModuleManager>());
    }

    [Fact]
    public async Task HostStart_StartsModulesThroughTheManager()
    {
        using var host = new HostBuilder().UseBackyard<StartedModule>().Build();

        await host.StartAsync();
        await host.StopAsync();

        // Starting and stopping the host must run StartAsync exactly once.
        Assert.Equal(1, StartedModule.Starts);
    }
}
