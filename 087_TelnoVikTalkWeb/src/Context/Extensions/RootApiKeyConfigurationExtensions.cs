/*
 * Binds the "RootApiKey" configuration value into RootApiKeyConfiguration and registers that
 * object as a singleton, so it can be injected without IOptions.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

using TelnoVik.Talk.Web.Context.Configuration;

namespace TelnoVik.Talk.Web.Context.Extensions;

public static class RootApiKeyConfigurationExtensions
{
    public static IServiceCollection AddRootApiKeySettings(this IServiceCollection dependencies, IConfiguration configuration)
    {
        dependencies.AddOptions<RootApiKeyConfiguration>()
                    .Configure(opts =>
                    {
                        opts.RootApiKey = configuration.GetValue<string>("RootApiKey");
                    });
        // The factory returns IOptions.Value, so the key is read once. A missing key leaves the
        // property null.
        dependencies.AddSingleton(sp => sp.GetRequiredService<IOptions<RootApiKeyConfiguration>>().Value);
        return dependencies;
    }
}
