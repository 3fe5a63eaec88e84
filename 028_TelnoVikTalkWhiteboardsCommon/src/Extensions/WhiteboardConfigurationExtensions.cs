/*
 * Registers the whiteboard options, then reads two of them again from the Whiteboards:Host
 * section.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.Common.Extensions;
using TelnoVik.Talk.Whiteboards.Common.Configuration;

namespace TelnoVik.Talk.Whiteboards.Common.Extensions;

public static class WhiteboardConfigurationExtensions
{
    public static IServiceCollection AddWhiteboardSettings(this IServiceCollection dependencies, IConfiguration configuration)
    {
        dependencies.AddOptions<WhiteboardConfiguration>(configuration, "Whiteboards");
        // Options configure actions run in registration order, so this runs after anything
        // AddOptions adds and its values win.
        dependencies.Configure<WhiteboardConfiguration>(opts =>
                    {
                        var host = configuration.GetSection("Whiteboards").GetSection("Host");
                        // Missing keys fall back to false and 15000, replacing any value set
                        // earlier.
                        opts.AllowUnauthorizedAccess = host.GetValue<bool>(nameof(WhiteboardConfiguration.AllowUnauthorizedAccess), false);
                        opts.SoftElementsPerBoardLimit = host.GetValue<int>(nameof(WhiteboardConfiguration.SoftElementsPerBoardLimit), 15000);
                    });

        return dependencies;
    }
}
