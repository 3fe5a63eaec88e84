/*
 * Classifies a host environment as development or production, counting custom environment names
 * and a functional-test runner, and maps the result onto HostingEnvironment.
 */
using System;
using Backyard.Telemetry;
using Microsoft.Extensions.Hosting;
using TelnoVik.Talk.Common.Configuration;

namespace Talk.Platform.Common.Configuration;

public static class HostEnvironmentExtensions
{
    public static bool IsProductionCustom(this IHostEnvironment environment)
    {
        return environment.IsProduction() || environment.IsEnvironment(CustomEnvironments.OnPremProduction) || environment.IsEnvironment(CustomEnvironments.CloudProduction);
    }

    public static bool IsDevelopmentCustom(this IHostEnvironment environment)
    {
        return environment.IsDevelopment() || environment.IsEnvironment(CustomEnvironments.OnPremDevelopment) || environment.IsEnvironment(CustomEnvironments.CloudDevelopment) || EnvironmentSettings.IsFunctionalTestsRunner();
    }

    public static HostingEnvironment ToBackyardHostingEnvironment(this IHostEnvironment environment)
    {
        // Development is tested first, so a production name during a functional-test run still
        // maps to Development.
        if (environment.IsDevelopmentCustom())
            return HostingEnvironment.Development;

        if (environment.IsProductionCustom())
            return HostingEnvironment.Production;

        // Any other name must match a HostingEnvironment member exactly, including case, or
        // Enum.Parse throws.
        return Enum.Parse<HostingEnvironment>(environment.EnvironmentName);
    }
}
