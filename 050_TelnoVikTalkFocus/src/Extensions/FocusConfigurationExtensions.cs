/*
 * Registers FocusConfiguration from the "Focus" configuration section through the common
 * AddOptions extension.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

using TelnoVik.Talk.Common.Extensions;
using TelnoVik.Talk.Focus.Configuration;

namespace TelnoVik.Talk.Focus.Extensions;

public static class FocusConfigurationExtensions
{
    public static IServiceCollection AddFocusSettings(this IServiceCollection dependencies, IConfiguration configuration)
    {
        // The extension's result is returned so further registrations can be chained.
        return dependencies.AddOptions<FocusConfiguration>(configuration, "Focus");
    }
}
