/*
 * Sets the shutdown order between four hosted services of the whiteboards host by registering
 * pairs in HostedServiceStopDependenciesMap. Each service is picked by its concrete type from the
 * registered IHostedService instances. The three pairs form a chain: activity to update store,
 * update store to update sender, and update sender to lifecycle. It needs a built service
 * provider.
 */
using TelnoVik.Talk.Common.Host.BackgroundService;
using TelnoVik.Talk.Whiteboards.Server.Activity;
using TelnoVik.Talk.Whiteboards.Server.LifeCycle;
using TelnoVik.Talk.Whiteboards.Server.Sender;
using TelnoVik.Talk.Whiteboards.Server.Store;

namespace TelnoVik.Talk.Whiteboards.Host.Extensions;

internal static class HostedServiceExtensions
{
    public static void ConfigureHostedServiceStoppingOrder(this IServiceProvider serviceProvider)
    {
        // First throws InvalidOperationException if a service isn't registered as an
        // IHostedService, so all four must be in the container before this runs.
        var whiteboardsHostLifecycleHostedService = serviceProvider
                                                    .GetServices<IHostedService>()
                                                    .OfType<WhiteboardsHostLifecycleHostedService>()
                                                    .First();
        var whiteboardUpdateSender = serviceProvider
                                     .GetServices<IHostedService>()
                                     .OfType<WhiteboardUpdateSender>()
                                     .First();
        var whiteboardUpdateStoreHostedService = serviceProvider
                                                 .GetServices<IHostedService>()
                                                 .OfType<WhiteboardUpdateStoreHostedService>()
                                                 .First();
        var whiteboardsHostActivityHostedService = serviceProvider
                                                   .GetServices<IHostedService>()
                                                   .OfType<WhiteboardsHostActivityHostedService>()
                                                   .First();

        // Each call passes the later service in the chain first and the service it depends on
        // second; swapping the arguments would reverse that link in the stop order.
        HostedServiceStopDependenciesMap.Register(whiteboardUpdateSender, whiteboardsHostLifecycleHostedService);

        HostedServiceStopDependenciesMap.Register(whiteboardUpdateStoreHostedService, whiteboardUpdateSender);

        HostedServiceStopDependenciesMap.Register(whiteboardsHostActivityHostedService, whiteboardUpdateStoreHostedService);
    }
}
