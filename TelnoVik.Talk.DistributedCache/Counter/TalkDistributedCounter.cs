/*
 * Changes a counter with one Lua script run through the shared RedisConnection, so the increment
 * and the expiry of a new key happen as one atomic step; only Strict mode is accepted.
 */
using StackExchange.Redis;
using TelnoVik.Talk.DistributedCache.Connection;

namespace TelnoVik.Talk.DistributedCache.Counter;

public class TalkDistributedCounter : ITalkDistributedCounter
{
    public TalkDistributedCounter(RedisConnection connection)
    {
        _connection = connection;
    }

    public ValueTask<int> Increment(string key, TimeSpan expiration, TalkDistributedCounterMode mode) => Change(key, 1, expiration, mode);

    public ValueTask<int> Decrement(string key, TimeSpan expiration, TalkDistributedCounterMode mode) => Change(key, -1, expiration, mode);

    private async ValueTask<int> Change(string key, int delta, TimeSpan expiration, TalkDistributedCounterMode mode)
    {
        // Any other mode throws before Redis is touched.
        if (mode != TalkDistributedCounterMode.Strict)
            throw new ArgumentOutOfRangeException(nameof(mode), mode, null);

        // The script sets the expiry when the result equals the delta. Example: on a new key,
        // Decrement gives -1, which equals -1, so the expiry is set. A key that has come back to 0
        // also matches on its next change and gets a fresh expiry.
        var result = await _connection.Database.ScriptEvaluateAsync(ChangeScript,
                                                                    [_connection.Key(key)],
                                                                    [delta, (long)expiration.TotalMilliseconds]);
        // The script's integer reply is converted to int.
        return (int)result;
    }

    // The key gets its expiration only when this change created it, in the same atomic step.
    private const string ChangeScript = @"
local value = redis.call('INCRBY', KEYS[1], ARGV[1])
if value == tonumber(ARGV[1]) then
    redis.call('PEXPIRE', KEYS[1], ARGV[2])
end
return value";

    private readonly RedisConnection _connection;
}
