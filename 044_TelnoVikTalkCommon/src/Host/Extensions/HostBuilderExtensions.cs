/*
 * Host setup helpers: one makes the service provider validate scopes and every registration when
 * it is built, so a missing dependency fails at startup; the other enables Sentry on a web host.
 */
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using Sentry.AspNetCore;

namespace TelnoVik.Talk.Common.Host.Extensions;

public static class HostBuilderExtensions
{
    public static IHostBuilder ValidateOnBuild(this IHostBuilder hostBuilder)
    {
        return hostBuilder.UseDefaultServiceProvider(options =>
        {
            options.ValidateScopes = true;
            options.ValidateOnBuild = true;
        });
    }

    /// <summary>
    /// Sentry reads the "Sentry" section; without "Sentry:Dsn" it stays off.
    /// </summary>
    public static IWebHostBuilder UseConfiguredSentry(this IWebHostBuilder webHostBuilder)
    {
        // ??= keeps a DSN already bound from configuration; the key is read only if none is set.
        return webHostBuilder.UseSentry((context, options) => options.Dsn ??= context.Configuration["Sentry:Dsn"] ?? string.Empty);
    }
}
