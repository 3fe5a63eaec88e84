/*
 * Counts attempts per key in a shared distributed counter, with the counter kept under an
 * expiration time. RegisterTry adds one attempt and reports how many remain under the limit, and
 * RemoveTry takes one back.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.DistributedCache.Counter;

namespace TelnoVik.Talk.Limiter.DistributedCache;

public class FixedWindowCounterLimiter : ITryLimiter, IRateLimiter
{
    public FixedWindowCounterLimiter(ITalkDistributedCounter distributedCounter, ILogger<FixedWindowCounterLimiter> logger)
    {
        _distributedCounter = distributedCounter;
        _logger = logger;
    }

    public async ValueTask<int> RegisterTry(int limit, TimeSpan expirationTime, string key)
    {
        // The increment happens before any comparison, so attempts over the limit are counted too.
        var currentValue = await _distributedCounter.Increment(key, expirationTime, TalkDistributedCounterMode.Strict);

        _logger.LogDebug("current value for {limiterKey} - {limiterTriesCount}, {Limit}", key, currentValue, limit);

        // For example, limit 5 with counter 6 returns -1.
        return limit - currentValue;
    }

    public async ValueTask RemoveTry(string key, TimeSpan expirationTime)
    {
        await _distributedCounter.Decrement(key, expirationTime, TalkDistributedCounterMode.Strict);

        _logger.LogDebug("decrement try for {limiterKey}", key);
    }

    private readonly ITalkDistributedCounter _distributedCounter;
    private readonly ILogger<FixedWindowCounterLimiter> _logger;
}
