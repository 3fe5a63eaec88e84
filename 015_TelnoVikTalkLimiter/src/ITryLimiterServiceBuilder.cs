/*
 * Contract for creating a try limiter service whose backend also supports removing tries, chosen
 * by type key.
 */
using System;

namespace TelnoVik.Talk.Limiter
{
    public interface ITryLimiterServiceBuilder
    {
        ITryLimiterService GetLimiterService(string title, int tryLimit, TimeSpan timeInterval, string limiterType = "default");
    }
}
