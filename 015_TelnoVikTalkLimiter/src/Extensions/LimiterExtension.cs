/*
 * Starts a limiter registration chain on a service collection and registers limiter backends under
 * a string type key, "default" unless given. Each Add call also registers the matching service
 * builder interface and returns the same builder, so calls can be chained.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace TelnoVik.Talk.Limiter.Extensions
{
    public static class LimiterExtension
    {
        internal const string DefaultLimiterType = "default";

        public static LimiterBuilder AddLimiterService(this IServiceCollection services)
        {
            return new LimiterBuilder(services);
        }

        public static LimiterBuilder AddRateLimiter<TRateLimiter>(this LimiterBuilder builder, string limiterType = DefaultLimiterType) where TRateLimiter : class, IRateLimiter
        {
            // TryAdd registers this builder interface only once per collection, however many rate
            // limiters are added.
            builder.Services.TryAddSingleton<IRateLimiterServiceBuilder, LimiterServiceBuilder>();
            // Resolution looks this backend up by limiterType, so the same key must later be
            // passed to GetLimiterService; a repeated key leaves the later registration as the one
            // resolved.
            builder.Services.AddKeyedSingleton<IRateLimiter, TRateLimiter>(limiterType);
            return builder;
        }

        public static LimiterBuilder AddTryLimiter<TTryLimiter>(this LimiterBuilder builder, string limiterType = DefaultLimiterType) where TTryLimiter : class, ITryLimiter
        {
            builder.Services.TryAddSingleton<ITryLimiterServiceBuilder, LimiterServiceBuilder>();
            // Only the ITryLimiter key is registered here, so this backend is not reachable
            // through the rate-only builder unless also added with AddRateLimiter.
            builder.Services.AddKeyedSingleton<ITryLimiter, TTryLimiter>(limiterType);
            return builder;
        }
    }
}
