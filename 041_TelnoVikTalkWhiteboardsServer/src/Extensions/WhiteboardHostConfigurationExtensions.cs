/*
 * Binds WhiteboardHostConfiguration from the "Whiteboards:Host" section. It then registers its
 * Sender, StoreService and SessionState sub-objects as their own singletons, so a consumer can
 * take only the part it needs. The sender and store-service parts are also wrapped in IOptions for
 * types that expect that form.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

using TelnoVik.Talk.Common.Extensions;
using TelnoVik.Talk.Whiteboards.Server.Configuration;

namespace TelnoVik.Talk.Whiteboards.Server.Extensions;

public static class WhiteboardHostConfigurationExtensions
{
    public static IServiceCollection AddWhiteboardHostSettings(this IServiceCollection dependencies, IConfiguration configuration)
    {
        dependencies.AddOptions<WhiteboardHostConfiguration>(configuration, Section);

        dependencies.AddSingleton(sp => sp.GetRequiredService<WhiteboardHostConfiguration>().Sender);
        // Options.Create wraps the singleton resolved above, so the IOptions value and the plain
        // registration share one object.
        dependencies.AddSingleton(sp => Options.Create(sp.GetRequiredService<WhiteboardSenderConfiguration>()));

        dependencies.AddSingleton(sp => sp.GetRequiredService<WhiteboardHostConfiguration>().StoreService);
        dependencies.AddSingleton(sp => Options.Create(sp.GetRequiredService<WhiteboardUpdateStoreHostedServiceConfiguration>()));

        dependencies.AddSingleton(sp => sp.GetRequiredService<WhiteboardHostConfiguration>().SessionState);

        return dependencies;
    }

    /// <summary>
    /// Returns the longest of the three after-disconnect timeouts; for example, 10 s, 30 s and 5 s
    /// give 30 s.
    /// </summary>
    internal static TimeSpan GetMaxTtl(this WhiteboardAfterDisconnectTtlConfiguration configuration)
        => new[] { configuration.HideCursorTimeout, configuration.HideSelectionTimeout, configuration.DisableSpotlightTimeout }.Max();

    private const string Section = "Whiteboards:Host";
}
