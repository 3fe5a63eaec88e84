/*
 * Runs one quota check for a rate limit by packing the key, period and limit into the string
 * property dictionary that quotas read, and returns only whether the verdict allowed the request.
 */
using System;
using System.Collections.Generic;
using Vostok.Throttling.Quotas;

namespace TelnoVik.Talk.VostokThrottling.Extensions
{
    public static class ThrottlinqQuotaExtensions
    {
        public static bool Check(this IThrottlingQuota quota, string key, TimeSpan period, int allowedRequestsAmount, bool checkRateLimit = true, IThrottlingQuotaContext context = null)
        {
            // Period goes in as TimeSpan.ToString, for example 00:01:00, which RateLimitService
            // reads back with TimeSpan.TryParse; CheckRateLimit is added whether it is true or
            // false.
            var properties = new Dictionary<string, string>
                             {
                                 {"CheckRateLimit", checkRateLimit.ToString()},
                                 {"RequestKey", key},
                                 {"Period", period.ToString()},
                                 {"AllowedRequestsAmount", allowedRequestsAmount.ToString()}
                             };
            var thrrottlingQuotaVerdict = quota.Check(properties, context);
            return thrrottlingQuotaVerdict.Allowed;
        }
    }
}
