/*
 * Wires the webhooks module into dependency injection after the MongoDB, client common and web
 * proxy modules. It registers the Mongo class map and registers the webhook repository, service,
 * client and cache as singletons. It also adds the limiter service with a fixed-window counter
 * limiter named default.
 */
using Backyard.Data.MongoDb;
using Backyard.Modules;

using Microsoft.Extensions.DependencyInjection;

using Talk.Platform.Client.Common;
using TelnoVik.Talk.Limiter.DistributedCache;
using TelnoVik.Talk.Limiter.Extensions;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.MongoDb.Extensions.Extensions;
using TelnoVik.Talk.WebProxy;
using TelnoVik.Talk.Webhooks.Configuration;
using TelnoVik.Talk.Webhooks.Models;
using TelnoVik.Talk.Webhooks.Services;

namespace TelnoVik.Talk.Webhooks;

[DependsOn(typeof(MongoDbModule),
           typeof(TalkClientCommonModule),
           typeof(WebProxyModule))]
public class WebhooksModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        // Registering the map makes Webhook documents use the webhooks collection and store event
        // types as strings.
        dependencies.TryRegisterMongoMap<Webhook, WebhooksMap>();

        dependencies.AddSingleton<IExtendedRepository<Webhook>, ExtendedRepository<Webhook>>();
        dependencies.AddSingleton<IWebhooksService, WebhooksService>();
        dependencies.AddSingleton<IWebhookClient, WebhookClient>();
        dependencies.AddSingleton<IWebhooksCache, WebhooksCache>();

        dependencies.AddLimiterService()
                    .AddTryLimiter<FixedWindowCounterLimiter>("default");
    }
}
