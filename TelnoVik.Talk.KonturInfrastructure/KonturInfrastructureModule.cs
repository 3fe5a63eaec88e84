/*
 * Registers the HTTP client factory and a single shared factory that makes session providers for
 * the configured portal user.
 */
using Backyard.Modules;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.KonturInfrastructure.Services;

namespace TelnoVik.Talk.KonturInfrastructure;

public class KonturInfrastructureModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.AddHttpClient();
        dependencies.AddSingleton<IPortalSessionProviderFactory, PortalSessionProviderFactory>();
    }
}
