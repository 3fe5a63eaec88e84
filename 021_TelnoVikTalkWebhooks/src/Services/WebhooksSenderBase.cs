/*
 * Base for event senders that decides whether an event is worth sending. The webhooks feature must
 * be enabled for the event's domain, and at least one activated webhook in that domain must
 * subscribe to the event's type. The domain check runs first, so disabled domains skip the webhook
 * lookup.
 */
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Platform.UserDomains.Services;
using TelnoVik.Talk.Webhooks.Common.Events;

namespace TelnoVik.Talk.Webhooks.Services;

public abstract class WebhooksSenderBase
{
    private readonly IDomainsCache _domainsCache;
    private readonly IWebhooksCache _webhooksCache;

    protected WebhooksSenderBase(IDomainsCache domainsCache,
                                 IWebhooksCache webhooksCache)
    {
        _domainsCache = domainsCache;
        _webhooksCache = webhooksCache;
    }

    protected async Task<bool> NeedToSendEvent<T>(T webhookEvent)
        where T : WebhookEventBase
    {
        var domain = await _domainsCache.Get(webhookEvent.DomainId);
        if (!FeatureIdentifier.IsEnabledInDomain(FeatureType.Webhooks, domain))
            return false;

        var webhooks = await _webhooksCache.GetWebhooks(webhookEvent.DomainId);

        return webhooks.Any(hook => hook.Activated && hook.GetSendingEventTypes().Contains(webhookEvent.EventType));
    }
}
