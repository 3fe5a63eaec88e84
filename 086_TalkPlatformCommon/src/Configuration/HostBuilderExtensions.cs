/*
 * Extends the host builder so that app configuration is assembled by AddTalkConfiguration, given
 * the hosting environment, the command-line arguments and type T.
 */
using Microsoft.Extensions.Configuration;
using TelnoVik.Talk.Common.Configuration;
using Microsoft.Extensions.Hosting;

namespace Talk.Platform.Common.Configuration;

public static class HostBuilderExtensions
{
    public static IHostBuilder ConfigureAppConfigurationCustom<T>(this IHostBuilder builder, string[] args = null) where T : class
    {
        // The callback runs when the host is built, not during this call.
        builder.ConfigureAppConfiguration((context, configuration) =>
        {
            IHostEnvironment environment = context.HostingEnvironment;
            configuration.AddTalkConfiguration<T>(environment, args);
        });

        return builder;
    }
}
