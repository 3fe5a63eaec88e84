/*
 * Carries the service collection through chained limiter registration calls, which add to it via
 * Services.
 */
using Microsoft.Extensions.DependencyInjection;

namespace TelnoVik.Talk.Limiter.Extensions
{
    public class LimiterBuilder
    {
        internal readonly IServiceCollection Services;

        public LimiterBuilder(IServiceCollection services)
        {
            Services = services;
        }
    }
}
