/*
 * Exposes Serilog's request logging middleware through one extension, returning the builder for
 * chaining.
 */
using Microsoft.AspNetCore.Builder;
using Serilog;

namespace TelnoVik.Talk.Common.Host;

public static class ApplicationBuilderExtensions
{
    public static IApplicationBuilder UseTalkWebApiSerilogRequestLogging(this IApplicationBuilder app)
    {
        return app.UseSerilogRequestLogging();
    }
}
