/*
 * Contract for creating a rate limiter service from a title, limit and interval, with its backend
 * chosen by type key.
 */
using System;

namespace TelnoVik.Talk.Limiter
{
    public interface IRateLimiterServiceBuilder
    {
        IRateLimiterService GetLimiterService(string title, int tryLimit, TimeSpan timeInterval, string limiterType = "default");
    }
}
