/*
 * Sends webhook events and activation keys to a webhook's configured URL.
 */
using TelnoVik.Talk.Webhooks.Common.Events;
using TelnoVik.Talk.Webhooks.Models;

namespace TelnoVik.Talk.Webhooks.Services;

public interface IWebhookClient
{
    Task TrySendEvent(Webhook webhook, WebhookEventBase webhookEventBase);
    Task SendActivationKey(Webhook webhook);
}
