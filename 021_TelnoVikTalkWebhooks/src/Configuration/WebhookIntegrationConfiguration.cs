/*
 * Holds the key used to encrypt and decrypt stored webhook header values.
 */
namespace TelnoVik.Talk.Webhooks.Configuration;

public class WebhookIntegrationConfiguration
{
    public string? EncryptionHeadersKey { get; init; }
}
