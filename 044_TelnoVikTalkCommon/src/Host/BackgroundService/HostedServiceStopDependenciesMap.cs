/*
 * Process-wide map of which hosted services must stop before a given one, read by
 * StopDependsBackgroundService when it stops. Registration is thread-safe and additive, and
 * registering the same pair twice keeps both entries.
 */
using System.Collections.Concurrent;
using Microsoft.Extensions.Hosting;

namespace TelnoVik.Talk.Common.Host.BackgroundService;

public static class HostedServiceStopDependenciesMap
{
    private static readonly ConcurrentDictionary<IHostedService, ConcurrentBag<IHostedService>> StopAfter = new();

    public static void Register(IHostedService service, IHostedService stopsAfter)
    {
        StopAfter.GetOrAdd(service, _ => new ConcurrentBag<IHostedService>()).Add(stopsAfter);
    }

    internal static IEnumerable<IHostedService> GetStopsAfter(IHostedService service)
    {
        return StopAfter.TryGetValue(service, out var services) ? services : [];
    }
}
