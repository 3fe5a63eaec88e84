using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;

namespace TelnoVik.Talk.Common.Configuration;

public static class ConfigurationBuilderExtensions
{
    /// <summary>
    /// Layers appsettings.json, appsettings.{environment}.json, user secrets of T's assembly (in
    /// development), environment variables and the command line; later sources win.
    /// </summary>
    public static IConfigurationBuilder AddTalkConfiguration<T>(this IConfigurationBuilder builder, IHostEnvironment environment, string[]? args = null) where T : class
    {
        builder.AddJsonFile("appsettings.json", optional: true, reloadOnChange: false)
               .AddJsonFile($"appsettings.{environment.EnvironmentName}.json", optional: true, reloadOnChange: false);
        if (environment.IsDevelopment() || environment.IsEnvironment(CustomEnvironments.OnPremDevelopment) || environment.IsEnvironment(CustomEnvironments.CloudDevelopment))
            builder.AddUserSecrets<T>(optional: true);
        builder.AddEnvironmentVariables();
        if (args != null)
            builder.AddCommandLine(args);
        return builder;
    }
}
