/*
 * Fetches a map from service name to URI for a topology address and caches it per address. The
 * client and cache are static, so every caller in the process shares them. A fresh entry is
 * returned without a request. Otherwise a fetch is made, and if it fails, any earlier entry for
 * that address is returned even when expired.
 */
using Portal.ClientEx.Alwiss;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using Vostok.Logging.Abstractions;

namespace Portal.Common;

internal static class ExternalTopologyFactory
{
    /// <summary>
    /// Built on the first cache miss with that caller's log, then reused by all later calls.
    /// </summary>
    internal static IAlwissClient alwissClient;
    internal static readonly ConcurrentDictionary<string, UriCache> cache = new ConcurrentDictionary<string, UriCache>();
    /// <summary>
    /// This field is not readonly, so it can change; each entry's expiry uses the value in effect
    /// when the entry is stored.
    /// </summary>
    internal static TimeSpan expireTimeout = TimeSpan.FromMinutes(30);
    private static readonly TimeSpan defaultTimeout = TimeSpan.FromSeconds(5);

    public static async Task<Dictionary<string, string>> GetExternalTopology(string uri, ILog log)
    {
        // Example: an entry stored at time T is served without a request until T plus 30 minutes.
        if (cache.TryGetValue(uri, out var uriCache) && uriCache.ExpiredAt > DateTime.UtcNow)
        {
            return uriCache.Uri;
        }

        if (alwissClient == null)
            alwissClient = AlwissClient.StartBuilder().WithLog(log).Build();

        var serviceTopologies = await alwissClient.GetExternalTopologyUris(uri, defaultTimeout).ConfigureAwait(false);

        if (serviceTopologies.IsSuccessful())
        {
            // Keys compare case-insensitively, so Add throws if the response holds two names that
            // differ only by case.
            var topology = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);
            foreach (var serviceTopology in serviceTopologies.Response)
                topology.Add(serviceTopology.Key, serviceTopology.Value);
            // Both the add and the update branch build a new entry, so every successful refresh
            // resets the expiry.
            cache.AddOrUpdate(uri, SetUri(topology), (_, _) => SetUri(topology));
        }

        // This check is also reached after a failed fetch, so a stale entry is preferred over an
        // error.
        if (cache.TryGetValue(uri, out uriCache))
            return uriCache.Uri;
        // Thrown only when the fetch failed and this address was never cached.
        throw new PortalClientException(serviceTopologies);
    }

    private static UriCache SetUri(Dictionary<string, string> uri)
    {
        return new UriCache { ExpiredAt = DateTime.UtcNow.Add(expireTimeout), Uri = uri };
    }

    internal class UriCache
    {
        public Dictionary<string, string> Uri { get; set; }
        public DateTime ExpiredAt { get; set; }
    }
}
