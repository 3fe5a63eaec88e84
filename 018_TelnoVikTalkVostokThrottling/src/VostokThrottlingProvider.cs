/*
 * Adapts the Vostok throttling library to the application's IThrottlingProvider. The constructor
 * builds a single Vostok provider whose quotas are the parallel-request limit, thread-pool
 * overload and rate-limit checks. ThrottleAsync forwards a definition's properties to it and
 * converts the outcome. Each quota reads its own marker and values from those properties.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoVik.Talk.Throttling;
using Vostok.Throttling;
using Vostok.Throttling.Config;
using Vostok.Throttling.Quotas;

namespace TelnoVik.Talk.VostokThrottling
{
    public class VostokThrottlingProvider : TelnoVik.Talk.Throttling.IThrottlingProvider
    {
        public VostokThrottlingProvider(TelnoVik.Talk.Throttling.Configuration.ThrottlingConfiguration limitConfiguration)
        {
            _limitConfiguration = limitConfiguration;
            // This must follow the assignment above, because building the thread-pool quota reads
            // _limitConfiguration.
            _throttlingProvider = CreateThrottlingProvider();
        }

        public async Task<TelnoVik.Talk.Throttling.ThrottlingResult> ThrottleAsync(ThrottlingDefinition throttlingDefinition)
        {
            // The Vostok provider runs these properties through every configured quota, and any
            // rejection yields RejectedDueToQuota.
            Vostok.Throttling.IThrottlingResult result = await _throttlingProvider.ThrottleAsync(throttlingDefinition.Properties);

            return result.ToThrottlingResult();
        }

        private Vostok.Throttling.ThrottlingProvider CreateThrottlingProvider()
        {
            return new Vostok.Throttling.ThrottlingProvider(ExtractConfig());
        }

        /// <summary>
        /// Unqualified ThrottlingConfiguration here is the Vostok config type, not the application
        /// type held in _limitConfiguration.
        /// </summary>
        private ThrottlingConfiguration ExtractConfig()
        {
            var quotas = new List<IThrottlingQuota>
                         {
                             new ParallelRequestQuota(),
                             BuildThreadPoolOverloadQuota(),
                             new RateLimitService(),
                         };

            // No per-property quotas are configured, so only the three quotas above apply.
            return new ThrottlingConfiguration(BuildEssentials(), new Dictionary<string, Func<PropertyQuotaOptions>>(), quotas);
        }

        private ThreadPoolOverloadQuota BuildThreadPoolOverloadQuota()
        {
            var options = new ThreadPoolOverloadQuotaOptions
                          {
                              AllowedSecondsInExhaustion = _limitConfiguration.AllowedSecondsInExhaustion
                          };
            return new ThreadPoolOverloadQuota(options);
        }

        /// <summary>
        /// Each call of the factory yields default essentials.
        /// </summary>
        private Func<ThrottlingEssentials> BuildEssentials() =>
            () => new ThrottlingEssentials();

        public TelnoVik.Talk.Throttling.Configuration.ThrottlingConfiguration _limitConfiguration;

        public Vostok.Throttling.IThrottlingProvider _throttlingProvider;
    }
}
