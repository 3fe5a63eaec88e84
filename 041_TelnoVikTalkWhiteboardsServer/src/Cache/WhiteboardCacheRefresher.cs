/*
 * Every five seconds, evicts cache items for boards that have had no active server for over 30
 * seconds. A board the server factory reports as active gets its LastActivityDate set to now. Any
 * other board is removed once the time since that date exceeds the threshold. Cancellation ends
 * the loop without an error.
 */
using Microsoft.Extensions.Hosting;

namespace TelnoVik.Talk.Whiteboards.Server.Cache;

public class WhiteboardCacheRefresher : BackgroundService
{
    public WhiteboardCacheRefresher(IWhiteboardCache whiteboardCache, IWhiteboardsServerFactory whiteboardsServerFactory)
    {
        _whiteboardCache = whiteboardCache;
        _whiteboardsServerFactory = whiteboardsServerFactory;
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        try
        {
            while (!stoppingToken.IsCancellationRequested)
            {
                await _timer.WaitForNextTickAsync(stoppingToken);
                RefreshCache();
            }
        }
        catch (OperationCanceledException)
        {
        }
    }

    internal void RefreshCache()
    {
        var now = DateTime.UtcNow;
        var activeBoards = _whiteboardsServerFactory.GetActiveWhiteboards().ToHashSet();

        foreach (var cacheItem in _whiteboardCache.GetCacheItems())
        {
            // Example: an inactive board last marked at t is removed by a check at t+35 s. At t+30
            // s it stays, because the comparison is strict.
            if (activeBoards.Contains(cacheItem.Key))
                cacheItem.LastActivityDate = now;
            else if (now - cacheItem.LastActivityDate > InactivityRemoveThreshold)
                _whiteboardCache.TryRemoveCacheItem(cacheItem.Key);
        }
    }

    private readonly IWhiteboardCache _whiteboardCache;
    private readonly IWhiteboardsServerFactory _whiteboardsServerFactory;

    /// <summary>
    /// Static and not readonly, so code in this assembly can change the eviction threshold.
    /// </summary>
    internal static TimeSpan InactivityRemoveThreshold = TimeSpan.FromSeconds(30);

    private readonly PeriodicTimer _timer = new(TimeSpan.FromSeconds(5));
}
