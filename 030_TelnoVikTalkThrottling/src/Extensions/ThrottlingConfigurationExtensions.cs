/*
 * Registers ThrottlingConfiguration as options through the shared AddOptions extension, given the
 * configuration and the name "Throttling", and returns the same collection for chaining.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

using TelnoVik.Talk.Throttling.Configuration;
using TelnoVik.Talk.Common.Extensions;

namespace TelnoVik.Talk.Throttling.Extensions;

public static class ThrottlingConfigurationExtensions
{
    public static IServiceCollection AddThrottlingSettings(this IServiceCollection dependencies, IConfiguration configuration)
    {
        dependencies
            .AddOptions<ThrottlingConfiguration>(configuration, "Throttling");

        return dependencies;
    }
}
