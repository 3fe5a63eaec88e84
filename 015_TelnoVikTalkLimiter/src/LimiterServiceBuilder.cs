/*
 * Creates limiter services on demand, resolving the keyed backend from the container on each call
 * and wrapping it with the given title, limit and interval. Each call returns a new service
 * object.
 */
using System;

using Microsoft.Extensions.DependencyInjection;

namespace TelnoVik.Talk.Limiter
{
    public class LimiterServiceBuilder : ITryLimiterServiceBuilder, IRateLimiterServiceBuilder
    {
        private readonly IServiceProvider _provider;

        public LimiterServiceBuilder(IServiceProvider provider)
        {
            _provider = provider;
        }

        public ITryLimiterService GetLimiterService(string title, int tryLimit, TimeSpan timeInterval, string limiterType = "default")
        {
            // Throws if no ITryLimiter was registered under limiterType, for example through
            // AddTryLimiter.
            return new TryLimiterService(title, tryLimit, timeInterval, _provider.GetRequiredKeyedService<ITryLimiter>(limiterType));
        }

        /// <summary>
        /// This version is implemented explicitly because both interfaces declare the same
        /// signature, so it is reached only through an IRateLimiterServiceBuilder reference; the
        /// class itself exposes the try version.
        /// </summary>
        IRateLimiterService IRateLimiterServiceBuilder.GetLimiterService(string title, int tryLimit, TimeSpan timeInterval, string limiterType)
        {
            return new RateLimiterService(title, tryLimit, timeInterval, _provider.GetRequiredKeyedService<IRateLimiter>(limiterType));
        }
    }
}
