/*
 * Registers only the storage factory as a singleton; storage clients are made from configurations
 * when callers ask for them.
 */
using Backyard.Modules;
using Microsoft.Extensions.DependencyInjection;

namespace TelnoVik.Talk.S3;

public class S3Module : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.AddSingleton<IS3StorageFactory, S3StorageFactory>();
    }
}
