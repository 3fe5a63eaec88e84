/*
 * Registers the whiteboard server's parts with dependency injection. These include singleton
 * services such as the server factory, connection limiter, monitor, session state and activity
 * services, and hosted background services such as the activity prolongator, update sender, cache
 * refresher and lifecycle services. DependsOn names the common host module and the NTP module as
 * modules this one relies on.
 */
using Backyard.Modules;

using Microsoft.Extensions.DependencyInjection;

using TelnoVik.Talk.Ntp;
using TelnoVik.Talk.Whiteboards.Common.Host;
using TelnoVik.Talk.Whiteboards.Server.Activity;
using TelnoVik.Talk.Whiteboards.Server.Cache;
using TelnoVik.Talk.Whiteboards.Server.LifeCycle;
using TelnoVik.Talk.Whiteboards.Server.Limiter;
using TelnoVik.Talk.Whiteboards.Server.Pools;
using TelnoVik.Talk.Whiteboards.Server.Sender;
using TelnoVik.Talk.Whiteboards.Server.Session;
using TelnoVik.Talk.Whiteboards.Server.Store;

namespace TelnoVik.Talk.Whiteboards.Server;

[DependsOn(typeof(WhiteboardsCommonHostModule), typeof(NtpModule))]
public class WhiteboardsServerModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.AddResourceMonitoring();
        // A single factory instance means the active-board gauge is created once.
        dependencies.AddSingleton<IWhiteboardsServerFactory, WhiteboardsServerFactory>();
        dependencies.AddSingleton<IWhiteboardUpdateSenderBuffer, WhiteboardUpdateSenderBuffer>();
        dependencies.AddSingleton<IWhiteboardUpdatePool, WhiteboardUpdatePool>();
        dependencies.AddSingleton<IWhiteboardConnectionLimiter, WhiteboardConnectionLimiter>();
        dependencies.AddSingleton<IWhiteboardCache, WhiteboardCache>();
        // One shared instance, so every reader and writer of HostState sees the same value.
        dependencies.AddSingleton<IWhiteboardMonitor, WhiteboardMonitor>();
        dependencies.AddSingleton<IWhiteboardSessionStateService, WhiteboardSessionStateService>();
        dependencies.AddSingleton<IWhiteboardDisconnectEventService, WhiteboardDisconnectEventService>();

        dependencies.AddSingleton<IWhiteboardActivityService, WhiteboardActivityService>();

        // The generic host starts hosted services in registration order and stops them in reverse
        // order.
        dependencies.AddHostedService<WhiteboardUpdateSender>();
        dependencies.AddHostedService<WhiteboardUpdateStoreHostedService>();
        dependencies.AddHostedService<WhiteboardActivityProlongator>();
        dependencies.AddHostedService<WhiteboardCacheRefresher>();
        dependencies.AddHostedService<WhiteboardsHostLifecycleHostedService>();
        dependencies.AddHostedService<WhiteboardsHostActivityHostedService>();
        dependencies.AddHostedService<WhiteboardSessionStateHostService>();
    }
}
