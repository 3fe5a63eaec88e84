/*
 * Wraps a backend rate limiter with a fixed key prefix and a mutable limit and interval,
 * forwarding each try under one key built from the given parts.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

namespace TelnoVik.Talk.Limiter
{
    public class RateLimiterService : IRateLimiterService
    {
        public RateLimiterService(string prefix, int tryLimit, TimeSpan timeInterval, IRateLimiter rateLimiter)
        {
            _prefix = prefix;
            TryLimit = tryLimit;
            TimeInterval = timeInterval;
            _rateLimiter = rateLimiter;
        }

        public int TryLimit { get; set; }
        public TimeSpan TimeInterval { get; set; }

        public async ValueTask<int> AddTry(params string[] keys)
        {
            // TryLimit and TimeInterval are read at call time, so changing them affects later
            // tries.
            return await _rateLimiter.RegisterTry(TryLimit, TimeInterval, CreateKey(keys));
        }

        protected string CreateKey(string[] keys)
        {
            // Sorting makes the key independent of argument order: prefix "login" with parts ("b",
            // "a") gives "login_a_b".
            return string.Join('_', keys.OrderBy(q => q).Prepend(_prefix));
        }

        private readonly string _prefix;
        private readonly IRateLimiter _rateLimiter;
    }
}
