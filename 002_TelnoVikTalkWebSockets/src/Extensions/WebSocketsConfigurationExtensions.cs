/*
 * Registers WebSocketsConfiguration options from the "WebSockets" section of the given
 * configuration through a shared AddOptions extension, and returns the collection for chaining.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.Common.Extensions;
using TelnoVik.Talk.WebSockets.Configuration;

namespace TelnoVik.Talk.WebSockets.Extensions;

public static class WebSocketsConfigurationExtensions
{
    public static IServiceCollection AddWebSocketsSettings(this IServiceCollection dependencies, IConfiguration configuration)
    {
        return dependencies.AddOptions<WebSocketsConfiguration>(configuration, "WebSockets");
    }
}
