/*
 * Inserts ErrorBodyLoggingMiddleware into the pipeline at the point where this is called.
 */
using Microsoft.AspNetCore.Builder;

namespace TelnoVik.Talk.Web.Context.ErrorLogging;

public static class ErrorBodyLoggingMiddlewareExtensions
{
    public static IApplicationBuilder UseErrorBodyLoggingMiddleware(this IApplicationBuilder builder)
    {
        return builder.UseMiddleware<ErrorBodyLoggingMiddleware>();
    }
}
