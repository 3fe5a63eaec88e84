/*
 * Adds try removal to the rate limiter service, handing the same backend to the base as its
 * IRateLimiter.
 */
using System;
using System.Threading.Tasks;

namespace TelnoVik.Talk.Limiter
{
    public class TryLimiterService : RateLimiterService, ITryLimiterService
    {
        public TryLimiterService(string prefix, int tryLimit, TimeSpan timeInterval, ITryLimiter tryLimiter) : base(prefix, tryLimit, timeInterval, tryLimiter)
        {
            _tryLimiter = tryLimiter;
        }

        public ValueTask RemoveTry(params string[] keys)
        {
            // CreateKey matches the key AddTry builds, so the same parts in any order remove from
            // that key, using the current TimeInterval.
            return _tryLimiter.RemoveTry(CreateKey(keys), TimeInterval);
        }

        private readonly ITryLimiter _tryLimiter;
    }
}
