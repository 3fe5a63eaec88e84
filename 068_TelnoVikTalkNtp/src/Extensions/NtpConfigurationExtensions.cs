/*
 * Passes the configuration and the "Ntp" section name to an AddOptions helper for
 * NtpConfiguration, then returns the same collection so registrations can be chained.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

using TelnoVik.Talk.Common.Extensions;
using TelnoVik.Talk.Ntp.Configuration;

namespace TelnoVik.Talk.Ntp.Extensions;

public static class NtpConfigurationExtensions
{
    public static IServiceCollection AddNtpSettings(this IServiceCollection dependencies, IConfiguration configuration)
    {
        dependencies.AddOptions<NtpConfiguration>(configuration, "Ntp");
        return dependencies;
    }
}
