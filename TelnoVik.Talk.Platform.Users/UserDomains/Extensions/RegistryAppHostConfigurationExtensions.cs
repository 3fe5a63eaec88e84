/*
 * Registers RegistryAppHostSettings as options in one call, handing the configuration and the
 * settings' own "RegistryAppHost" section name to the shared AddOptions helper.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.Common.Extensions;
using TelnoVik.Talk.Platform.UserDomains.Services;

namespace TelnoVik.Talk.Platform.UserDomains.Extensions;

public static class RegistryAppHostConfigurationExtensions
{
    public static IServiceCollection AddRegistryAppHostSettings(this IServiceCollection dependencies, IConfiguration configuration) =>
        dependencies.AddOptions<RegistryAppHostSettings>(configuration, RegistryAppHostSettings.SectionName);
}
