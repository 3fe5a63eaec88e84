/*
 * Sets up the services and request pipeline of the whiteboards web host. MongoDB, Redis health
 * checks, OpenTelemetry, messaging, throttling and secret settings are registered from
 * configuration. The pipeline ends at the health-check endpoints and a WebSocket manager on "/ws".
 * The constructor also raises the thread-pool minimums before the host calls ConfigureServices and
 * then Configure.
 */
using System;
using System.Threading;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.DataProtection;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.HttpOverrides;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Diagnostics.HealthChecks;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Http;
using Microsoft.Extensions.Options;
using OpenTelemetry.Metrics;
using OpenTelemetry.Trace;
using Serilog;
using Talk.Platform.Common.Configuration;
using Talk.Platform.Common.Extensions;
using TelnoVik.Talk.Common.Host;
using TelnoVik.Talk.Common.Host.Middleware;
using TelnoVik.Talk.DistributedCache.Connection;
using TelnoVik.Talk.Messaging.Extensions.Extensions;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.MongoDb.Extensions.HealthChecks;
using TelnoVik.Talk.TelemetryMetrics.Extensions;
using TelnoVik.Talk.Throttling.Extensions;
using TelnoVik.Talk.Web.Context.Context;
using TelnoVik.Talk.WebSockets.Extensions;
using TelnoVik.Talk.Whiteboards.Converters;
using TelnoVik.Talk.Whiteboards.Host.Extensions;
using Backyard.Telemetry.AspNetCore;

namespace TelnoVik.Talk.Whiteboards.Host;

public class Startup
{
    private readonly IWebHostEnvironment _hostingEnvironment;

    public Startup(IConfiguration configuration, IWebHostEnvironment hostingEnvironment)
    {
        _hostingEnvironment = hostingEnvironment;
        Configuration = configuration;

        ThreadPool.GetMinThreads(out var workerThreads, out var completionPortThreads);
        // This only ever raises the minimums, to at least 2 each: a reported 1 becomes 2, and a
        // reported 8 stays 8.
        ThreadPool.SetMinThreads(Math.Max(workerThreads, 2), Math.Max(completionPortThreads, 2));
    }

    public IConfiguration Configuration { get; }

    public void ConfigureServices(IServiceCollection services)
    {
        // Payloads protected under the shared application name "Talk" can be unprotected by other
        // apps that use the same name and the same key store.
        services.AddDataProtection().SetApplicationName("Talk");

        services.AddMongoDbContext(Configuration);
        services.AddTalkWhiteboardsHostConfiguration(Configuration, _hostingEnvironment);
        services.AddOpenTelemetry()
                .WithMetrics(_ =>
                {
                })
                .ConfigureTalkLogging(Configuration, services)
                .WithTracing(opts => opts.AddTelemetryInstrumentation(Configuration, services));
        services.AddHttpClient(Options.DefaultName);
        services.AddHealthChecks().AddMongoDbCheck().AddRedisCheck();

        services.Configure<ForwardedHeadersOptions>(options =>
        {
            options.ForwardedHeaders = ForwardedHeaders.All;
            // Clearing both lists drops the default loopback-only restriction, so X-Forwarded-*
            // headers are applied whatever address sent them.
            options.KnownIPNetworks.Clear();
            options.KnownProxies.Clear();
        });

        // Reads Whiteboards:Host:ShutdownTimeout; if the key is absent, GetValue yields
        // TimeSpan.Zero.
        services.Configure<HostOptions>(options => { options.ShutdownTimeout = Configuration.GetSection("Whiteboards:Host").GetValue<TimeSpan>("ShutdownTimeout"); });

        // Messages get a 24-hour time to live, and the whiteboard update-group converter is passed
        // in with the messaging settings.
        services.AddMessaging(Configuration.GetMessagingSettings(messageTtlHours: 24, new WhiteboardUpdateGroupConverter()));
        services.AddThrottlingSettings(Configuration);
        services.AddSecretSettings(Configuration);
    }

    public void Configure(IApplicationBuilder app, IWebHostEnvironment env)
    {
        // This runs first so that the logging, context and telemetry middleware below see the
        // rewritten scheme and client address.
        app.UseForwardedHeaders();
        if (env.IsDevelopmentCustom())
            app.UseDeveloperExceptionPage();

        // Order matters here. Routing must come before UseEndpoints, and the exception middleware
        // only catches errors from components registered after it. The WebSocket part after
        // UseEndpoints only runs for requests that no health-check endpoint matched.
        app.UseRouting()
           .UseTalkWebApiSerilogRequestLogging()
           .UseContextMiddleware()
           .UseMiddleware<TalkWebHostExceptionMiddleware>()
           .UseTelemetry()
           .UseEndpoints(config => { config.MapTalkHealthChecks(); })
           .UseWebSockets()
           .MapWebSocketManager("/ws");
    }
}
