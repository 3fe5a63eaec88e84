/*
 * Registers the broadcasting API client with dependency injection as a singleton behind its
 * interface, so every consumer shares one instance.
 */
using Backyard.Modules;

using Microsoft.Extensions.DependencyInjection;

namespace TelnoVik.Talk.BroadcastingService.Client
{
    public class BroadcastingClientModule : IModule
    {
        public void ConfigureDependencies(IServiceCollection dependencies)
        {
            dependencies.AddSingleton<IBroadcastingServiceApiClient, BroadcastingServiceApiClient>();
        }
    }
}
