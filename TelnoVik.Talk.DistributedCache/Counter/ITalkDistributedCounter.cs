/*
 * Shared counters in Redis; each method returns the counter's value after the change.
 */
namespace TelnoVik.Talk.DistributedCache.Counter;

public interface ITalkDistributedCounter
{
    ValueTask<int> Increment(string key, TimeSpan expiration, TalkDistributedCounterMode mode);

    ValueTask<int> Decrement(string key, TimeSpan expiration, TalkDistributedCounterMode mode);
}
