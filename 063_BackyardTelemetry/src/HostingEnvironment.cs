/*
 * Three named hosting environments; GetDefinedEnvironment returns a named value or throws, e.g.
 * (HostingEnvironment)3 throws ArgumentOutOfRangeException, while an unset 0 is Development.
 */
using System;

namespace Backyard.Telemetry;

public enum HostingEnvironment
{
    Development,
    Staging,
    Production
}

public static class HostingEnvironmentExtensions
{
    public static HostingEnvironment GetDefinedEnvironment(this HostingEnvironment environment) =>
        Enum.IsDefined(environment) ? environment : throw new ArgumentOutOfRangeException(nameof(environment), environment, null);
}
