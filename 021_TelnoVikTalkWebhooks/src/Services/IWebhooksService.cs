/*
 * Asynchronous contract for managing webhooks: creating one from a model, activating it with a
 * key, and listing, counting, fetching or deleting webhooks within a domain.
 */
using System.Threading.Tasks;

using TelnoVik.Talk.Webhooks.Models;

namespace TelnoVik.Talk.Webhooks.Services;

public interface IWebhooksService
{
    Task<Webhook> CreateWebhook(Webhook webhook);

    /// <summary>
    /// Unlike the other members, the webhook id comes before the domain id here.
    /// </summary>
    Task ActivateWebhook(string webhookId, string domainId, string activationKey);

    Task<Webhook[]> GetWebhooks(string domainId);

    Task DeleteWebhook(string domainId, string webhookId);

    Task<Webhook> GetWebhook(string domainId, string webhookId);

    Task<Webhook> EnsureWebhook(string domainId, string webhookId);

    Task<long> GetWebhooksCount(string domainId);
}
