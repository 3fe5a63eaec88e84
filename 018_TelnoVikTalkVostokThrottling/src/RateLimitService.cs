/*
 * Fixed-window rate limiter, used as a throttling quota, that counts requests per RequestKey
 * inside a window of the requested Period and rejects a request once the count exceeds
 * AllowedRequestsAmount. Windows live in a shared concurrent dictionary keyed by request key, and
 * each key's latest period is kept beside them. A timer started in the constructor purges stale
 * windows every hour, so Dispose must be called to stop it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.Talk.Throttling.Domain;
using Vostok.Throttling.Quotas;

namespace TelnoVik.Talk.VostokThrottling
{
    public class RateLimitService : IThrottlingQuota, IDisposable
    {
        public RateLimitService()
        {
            // A due time of zero runs the first cleanup at once; after that it runs every
            // periodCleanRequestInfoDictionary.
            timer = new System.Threading.Timer(CleanOldRequestInfos, null, TimeSpan.FromSeconds(0), periodCleanRequestInfoDictionary);
        }

        public ThrottlingQuotaVerdict Check(IReadOnlyDictionary<string, string> properties, IThrottlingQuotaContext context)
        {
            // Only the presence of CheckRateLimit is tested, not its value.
            if (!properties.TryGetValue("CheckRateLimit", out _))
            {
                return ThrottlingQuotaVerdict.Allow();
            }

            // One timestamp is used for creating, expiring and comparing the window, so all three
            // checks agree.
            var date = DateTime.UtcNow;

            // Unlike ParallelRequestQuota, a missing key rejects the request here.
            if (!properties.TryGetValue("RequestKey", out var requestKey) || string.IsNullOrEmpty(requestKey))
            {
                return ThrottlingQuotaVerdict.Reject("Not found request key");
            }

            if (!properties.TryGetValue("Period", out var each) || !TimeSpan.TryParse(each, out var period))
            {
                return ThrottlingQuotaVerdict.Reject("Period allowed request count not found");
            }

            if (!properties.TryGetValue("AllowedRequestsAmount", out var allowedAmount) || !int.TryParse(allowedAmount, out var allowedRequestCount))
            {
                return ThrottlingQuotaVerdict.Reject("Allowed request count not found");
            }

            // The most recent Period sent for a key replaces any earlier one; cleanup reads it.
            requestPeriods[requestKey] = period;
            // On first sight of a key, a window starting now is stored. The argument is built on
            // every call but is used only when the key is new.
            var requestInfo = requestInfos.GetOrAdd(requestKey, RequestInfo.Create(date));

            var addDuration = requestInfo.StartDate.Add(period);

            // When the window has fully elapsed, a fresh one starting now replaces it and the
            // request is allowed without being counted. TryUpdate succeeds only if the stored
            // entry is still the one read, so only one of several concurrent resets applies.
            if (addDuration < date)
            {
                requestInfos.TryUpdate(requestKey, RequestInfo.Create(date), requestInfo);
                return ThrottlingQuotaVerdict.Allow();
            }

            var currentRequest = requestInfo.Increment();

            // Example: with a limit of 5, a request inside the window is rejected once Increment
            // returns 6.
            if (currentRequest > allowedRequestCount && addDuration > date)
            {
                return ThrottlingQuotaVerdict.Reject($"Domain = {requestKey} too much currentRequest");
            }

            return ThrottlingQuotaVerdict.Allow();
        }

        public void Dispose()
        {
            timer.Dispose();
        }

        private void CleanOldRequestInfos(object state)
        {
            // Skips a timer tick while a previous cleanup is still running.
            if (busy)
            {
                return;
            }

            busy = true;
            try
            {
                var now = DateTime.UtcNow;
                // With the one-hour interval, checkDate is one hour before now.
                var checkDate = now.Subtract(periodCleanRequestInfoDictionary);
                // Drops entries whose window started more than an hour ago and whose own period
                // has also passed.
                foreach (var oldRequestInfo in requestInfos.Where(x => x.Value.StartDate < checkDate
                    && (!requestPeriods.TryGetValue(x.Key, out var keyPeriod) || x.Value.StartDate.Add(keyPeriod) < now)))
                {
                    requestInfos.TryRemove(oldRequestInfo.Key, out _);
                    // Both dictionaries are cleared together, so a later request for the key
                    // starts a new window.
                    requestPeriods.TryRemove(oldRequestInfo.Key, out _);
                }
            }
            finally
            {
                busy = false;
            }
        }

        private volatile bool busy;

        private readonly TimeSpan periodCleanRequestInfoDictionary = TimeSpan.FromMinutes(60);
        private readonly ConcurrentDictionary<string, RequestInfo> requestInfos = new ConcurrentDictionary<string, RequestInfo>();
        /// <summary>
        /// Holds the last period per key so that cleanup can tell whether a window is still
        /// running.
        /// </summary>
        private readonly ConcurrentDictionary<string, TimeSpan> requestPeriods = new ConcurrentDictionary<string, TimeSpan>();
        private System.Threading.Timer timer;
    }
}
