/*
 * Maps readiness and liveness health-check endpoints, each showing only the registered checks that
 * carry the matching tag.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Diagnostics.HealthChecks;
using Microsoft.AspNetCore.Routing;

namespace Talk.Platform.Common.Configuration;

public static class HealthCheckConfiguration
{
    public static void MapTalkHealthChecks(this IEndpointRouteBuilder builder)
    {
        // A check with neither tag appears at neither endpoint, and a check with both tags appears
        // at both.
        builder.MapHealthChecks("/health/ready", new HealthCheckOptions
        {
            Predicate = check => check.Tags.Contains("ready"),
        });

        builder.MapHealthChecks("/health/live", new HealthCheckOptions
        {
            Predicate = check => check.Tags.Contains("live"),
        });
    }
}
