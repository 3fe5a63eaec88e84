/*
 * Quota that limits concurrent requests per RequestKey, using the consumption count that the
 * throttling context keeps for that key value. It takes part only when the CheckParallelRequest
 * marker is present and a non-empty key is given. Otherwise it allows the request.
 */
using System.Collections.Generic;
using Vostok.Throttling.Quotas;

namespace TelnoVik.Talk.VostokThrottling
{
    public class ParallelRequestQuota : IThrottlingQuota
    {
        public ThrottlingQuotaVerdict Check(IReadOnlyDictionary<string, string> properties, IThrottlingQuotaContext context)
        {
            if (!properties.TryGetValue("CheckParallelRequest", out _))
            {
                return ThrottlingQuotaVerdict.Allow();
            }

            if (!properties.TryGetValue("RequestKey", out var requestKey) || string.IsNullOrEmpty(requestKey))
            {
                return ThrottlingQuotaVerdict.Allow();
            }

            // A missing or non-numeric limit rejects the request, while a missing marker or key
            // above allows it.
            if (!properties.TryGetValue("AllowParallelRequestAmount", out var requestAmount) || !int.TryParse(requestAmount, out var allowRequestAmount))
            {
                return ThrottlingQuotaVerdict.Reject("Not found request key");
            }

            var currentRequestCountAtThisDomain = context.GetConsumption("RequestKey", requestKey);
            // The comparison is inclusive: with a limit of 3, a consumption of 3 passes and 4 is
            // rejected.
            if (currentRequestCountAtThisDomain <= allowRequestAmount)
            {
                return ThrottlingQuotaVerdict.Allow();
            }

            return ThrottlingQuotaVerdict.Reject($"Domain = {requestKey} too much request");
        }
    }
}
