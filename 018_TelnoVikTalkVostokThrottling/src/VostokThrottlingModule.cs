/*
 * Registers the Vostok-backed throttling provider, built from the application's
 * ThrottlingConfiguration.
 */
using Backyard.Modules;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.Throttling;
using TelnoVik.Talk.Throttling.Configuration;

namespace TelnoVik.Talk.VostokThrottling
{
    [DependsOn(typeof(ThrottlingModule))]
    public class VostokThrottlingModule : IModule
    {
        public void ConfigureDependencies(IServiceCollection dependencies)
        {
            // As a singleton, one provider and its quota counters are shared by all callers.
            dependencies.AddSingleton<IThrottlingProvider>(sp => new VostokThrottlingProvider(sp.GetRequiredService<ThrottlingConfiguration>()));
        }
    }
}
