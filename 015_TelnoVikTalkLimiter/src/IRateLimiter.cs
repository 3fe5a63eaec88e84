/*
 * Contract for a backend that records a try against a key, given a limit and expiration time.
 */
using System;
using System.Threading.Tasks;

namespace TelnoVik.Talk.Limiter
{
    public interface IRateLimiter
    {
        ValueTask<int> RegisterTry(int limit, TimeSpan expirationTime, string key);
    }
}
