/*
 * Registers the storage factory as a singleton and binds Barrel options with
 * BarrelOptionsValidator, so invalid settings fail at startup.
 */
using Backyard.Modules;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

namespace Backyard.Files.Barrel;

public class BarrelFileStorageModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies
            .AddSingleton<IFileStorageFactory, BarrelFileStorageFactory>()
            .AddOptionsWithValidateOnStart<BarrelModuleConfiguration, BarrelOptionsValidator>()
            ;
    }
}
