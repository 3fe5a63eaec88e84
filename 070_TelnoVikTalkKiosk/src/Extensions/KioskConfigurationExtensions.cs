/*
 * Registers kiosk settings bound from the "Kiosk" configuration section, both as options and as a
 * plain configuration object.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

using TelnoVik.Talk.Kiosk.Configuration;

namespace TelnoVik.Talk.Kiosk.Extensions;

public static class KioskConfigurationExtensions
{
    public static IServiceCollection AddKioskSettings(this IServiceCollection dependencies, IConfiguration configuration)
    {
        var configurationSection = configuration.GetSection("Kiosk");
        dependencies.AddOptions<KioskSubsystemConfiguration>().Bind(configurationSection);
        // Lets consumers inject KioskSubsystemConfiguration directly. As a singleton it takes the
        // options value once, at first resolution.
        dependencies.AddSingleton(provider => provider.GetRequiredService<IOptions<KioskSubsystemConfiguration>>().Value);
        return dependencies;
    }
}
