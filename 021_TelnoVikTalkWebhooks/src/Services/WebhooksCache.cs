/*
 * Caches each domain's webhook list from the webhook service in the distributed cache under a
 * per-domain key, so that frequent event checks do not hit the store every time.
 */
using TelnoVik.Talk.DistributedCache.Abstractions;
using TelnoVik.Talk.Webhooks.Models;

namespace TelnoVik.Talk.Webhooks.Services;

public class WebhooksCache : IWebhooksCache
{
    private readonly IWebhooksService _webhookService;
    private readonly ITalkDistributedCache _cache;

    public WebhooksCache(IWebhooksService webhookService,
                         ITalkDistributedCache cache)
    {
        _webhookService = webhookService;
        _cache = cache;
    }

    public async Task<Webhook[]> GetWebhooks(string domainId)
    {
        return await _cache.GetOrCreate(GetDomainWebhooksCacheKey(domainId),
                                        async _ => await _webhookService.GetWebhooks(domainId),
                                        CacheTtl);
    }

    private static string GetDomainWebhooksCacheKey(string domainId) => $"webhooks_list_{domainId}";

    /// <summary>
    /// With a five-second lifetime, a webhook that is created, activated or deleted can take up to
    /// that long to show in the cached list.
    /// </summary>
    private static readonly TimeSpan CacheTtl = TimeSpan.FromSeconds(5);
}
