using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Talk.Platform.Common.Configuration;

namespace Talk.Platform.Common.Extensions;

public static class MailerConfigurationExtensions
{
    /// <summary>
    /// Binds MailerConfiguration from the "Mailer" configuration section.
    /// </summary>
    public static IServiceCollection AddMailerSettings(
        this IServiceCollection dependencies,
        IConfiguration configuration)
    {
        return dependencies.AddOptions<MailerConfiguration>(configuration, "Mailer");
    }
}
