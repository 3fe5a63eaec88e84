/*
 * Request body that carries a webhook's activation key to its URL.
 */
namespace TelnoVik.Talk.Webhooks.Models;

public record WebhookActivationKeyRequest(string ActivationKey);
