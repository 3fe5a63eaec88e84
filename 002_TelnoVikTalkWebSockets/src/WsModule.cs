/*
 * Registers the WebSocket services. Handler registration options are exposed as a plain singleton,
 * and the connection handler is scoped, so there is one per connection under the middleware's
 * scope. It also registers a singleton connection manager and data storage, JWT and API-key
 * authenticators keyed by AuthenticatorType, and the anonymous sign-in and queued presence
 * senders.
 */
using Backyard.Modules;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using TelnoVik.Talk.EventBus.Client;
using TelnoVik.Talk.WebSockets.Authorization;

namespace TelnoVik.Talk.WebSockets;

[DependsOn(typeof(EventBusClientModule))]
public class WsModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        dependencies.AddOptions<WsHandlerRegistration>();
        // Consumers receive the configured options value directly rather than through IOptions.
        dependencies.AddSingleton<WsHandlerRegistration>(sp => sp.GetRequiredService<IOptions<WsHandlerRegistration>>().Value);
        dependencies.AddScoped<IWsConnectionHandler, WsConnectionHandler>();
        dependencies.AddSingleton<WsConnectionManager>();

        dependencies.AddKeyedSingleton<IWsAuthenticator, JwtWsAuthenticator>(AuthenticatorType.Jwt);
        dependencies.AddKeyedSingleton<IWsAuthenticator, ApiKeyAuthenticator>(AuthenticatorType.ApiKey);
        dependencies.AddSingleton<IAnonymousTokenHandler, SignInTokenHandler>();
        dependencies.AddSingleton<WsDataStorage>();
        dependencies.AddSingleton<IQueuedPresenceEventSender, QueuedPresenceEventSender>();
    }
}
