/*
 * Supplies the webhooks registered for a domain, served through a cache.
 */
using TelnoVik.Talk.Webhooks.Models;

namespace TelnoVik.Talk.Webhooks.Services;

public interface IWebhooksCache
{
    Task<Webhook[]> GetWebhooks(string domainId);
}
