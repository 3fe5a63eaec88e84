/*
 * Adds an extension that appends a route to TelemetryConfiguration.IgnoredRoutes, which
 * IsIgnoredRoute checks later. The default method "*" matches any HTTP method.
 */
using System;
using Microsoft.Extensions.DependencyInjection;

namespace Backyard.Telemetry;

[Obsolete("Использовать OpenTelemetry, пример в проекте Backyard.OpenTelemetry.AspNetCore.Sample, будет убрано в v4")]
public static class ConfigurationExtensions
{
    public static IServiceCollection IgnoreTelemetryByPath(this IServiceCollection services,
        string path, string httpMethod = "*")
    {
        // The route is built before Configure, so a null or empty path throws here at
        // registration.
        RequestRoute route = RequestRoute.FromPath(path, httpMethod);

        return services.Configure<TelemetryConfiguration>(x =>
        {
            x.IgnoredRoutes.Add(route);
        });
    }
}
