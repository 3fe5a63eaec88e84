/*
 * Registers the webhook integration settings with dependency injection, binding them from the
 * configuration section named Webhook through the shared AddOptions extension.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

using TelnoVik.Talk.Common.Extensions;
using TelnoVik.Talk.Webhooks.Configuration;

namespace TelnoVik.Talk.Webhooks.Extensions;

public static class WebhookIntegrationConfigurationExtensions
{
    public static IServiceCollection AddWebhookIntegrationSettings(this IServiceCollection dependencies,
                                                                   IConfiguration configuration)
    {
        return dependencies.AddOptions<WebhookIntegrationConfiguration>(configuration, "Webhook");
    }
}
