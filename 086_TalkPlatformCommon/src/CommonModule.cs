/*
 * Registers the object comparer and the encryption service as singletons when the module system
 * calls ConfigureDependencies, so each container shares one instance of each.
 */
using Backyard.Modules;
using Microsoft.Extensions.DependencyInjection;
using Talk.Platform.Common.Compare;
using Talk.Platform.Common.Encryption;

namespace Talk.Platform.Common;

public class CommonModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.AddSingleton<IObjectComparer, ObjectComparer>();
        dependencies.AddSingleton<IEncryptionService, EncryptionService>();
    }
}
