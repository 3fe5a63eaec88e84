/*
 * Wires WebSocket handling into ASP.NET Core. It maps the middleware under each given path and
 * registers request handler types by action name.
 */
using System;

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace TelnoVik.Talk.WebSockets.Extensions;

public static class WsManagerExtensions
{
    public static IApplicationBuilder MapWebSocketManager(this IApplicationBuilder app, params PathString[] paths)
    {
        foreach (var path in paths)
        {
            // Each path gets its own branch, so the middleware runs only for requests under these
            // paths.
            app.Map(path, x => { x.UseMiddleware<WsManagerMiddleware>(app.ApplicationServices); });
        }

        return app;
    }

    public static IServiceCollection RegisterWsHandlers<T>(this IServiceCollection services, string actionType)
        where T : IWsRequestHandler
    {
        // The action-to-type map lives in options, while TryAddScoped registers a handler type
        // once even if it is registered repeatedly.
        services.Configure<WsHandlerRegistration>(opts => opts.Types.Add(actionType, typeof(T)));
        services.TryAddScoped(typeof(T));
        return services;
    }

    internal static string GetLogId(this WebSocketWrapper websocket)
        => $"{websocket?.GetHashCode()}@{Environment.MachineName}:{Environment.ProcessId}";
}
