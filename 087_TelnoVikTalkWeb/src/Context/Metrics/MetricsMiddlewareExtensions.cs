/*
 * Adds MetricsMiddleware to the request pipeline at the point where this extension is called.
 */
using Microsoft.AspNetCore.Builder;

using TelnoVik.Talk.Metrics;

namespace TelnoVik.Talk.Web.Context.Metrics;

public static class MetricsMiddlewareExtensions
{
    public static IApplicationBuilder UseMetricsMiddleware(this IApplicationBuilder builder)
    {
        return builder.UseMiddleware<MetricsMiddleware>();
    }
}
