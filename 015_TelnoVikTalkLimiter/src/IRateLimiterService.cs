/*
 * Contract for a configured limiter that records tries for a combination of keys, with an
 * adjustable limit and interval.
 */
using System;
using System.Threading.Tasks;

namespace TelnoVik.Talk.Limiter
{
    public interface IRateLimiterService
    {
        int TryLimit { get; set; }
        TimeSpan TimeInterval { get; set; }

        ValueTask<int> AddTry(params string[] keys);
    }
}
