/*
 * Holds update packages that are waiting for persistence in a concurrent set, and exposes the
 * set's size as the update_store_pool_size gauge. Callers add, enumerate and remove whole
 * packages. GetUpdateGroups pulls the group for one board out of every package currently held.
 */
using System.Diagnostics.Metrics;

using TelnoVik.Talk.Common.Data.Collections;
using TelnoVik.Talk.TelemetryMetrics;
using TelnoVik.Talk.Whiteboards.Models;
using TelnoVik.Talk.Whiteboards.Server.Entities;

namespace TelnoVik.Talk.Whiteboards.Server.Pools;

public class WhiteboardUpdatePool : IWhiteboardUpdatePool
{
    public WhiteboardUpdatePool(ITalkMeterFactory prometheusMetricService)
    {
        prometheusMetricService.CreateObservableGauge(
            "update_store_pool_size",
            () => new Measurement<long>(_packages.Count));
    }

    public void AddPackage(WhiteboardUpdatePackage package)
    {
        _packages.Add(package);
    }

    public IEnumerable<WhiteboardUpdatePackage> GetPackages()
    {
        // Потоко-безопасный перебор коллекции
        return _packages;
    }

    public void RemovePackage(WhiteboardUpdatePackage package)
    {
        _packages.Remove(package);
    }

    public IEnumerable<WhiteboardUpdateGroup> GetUpdateGroups(string domainId, string whiteboardKey)
    {
        var key = new WhiteboardKey(domainId, whiteboardKey);
        // This is lazy: packages are scanned only as the caller enumerates, so the result reflects
        // the set at that moment. It yields nothing for a board that no package contains.
        foreach (var package in _packages)
        {
            if (package.Groups.TryGetValue(key, out var updateGroup))
            {
                yield return updateGroup;
            }
        }
    }

    private readonly ConcurrentSet<WhiteboardUpdatePackage> _packages = new();
}
