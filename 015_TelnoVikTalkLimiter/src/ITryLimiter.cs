/*
 * Extends the backend contract with removing a try for a key, given its expiration time.
 */
using System;
using System.Threading.Tasks;

namespace TelnoVik.Talk.Limiter
{
    public interface ITryLimiter : IRateLimiter
    {
        ValueTask RemoveTry(string key, TimeSpan expirationTime);
    }
}
