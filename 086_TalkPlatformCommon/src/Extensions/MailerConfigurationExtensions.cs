/*
 * Registers MailerConfiguration options for the "Mailer" configuration section through an
 * AddOptions helper and returns its result for chaining.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.Common.Configuration;
using TelnoVik.Talk.Common.Extensions;

namespace Talk.Platform.Common.Extensions;

public static class MailerConfigurationExtensions
{
    public static IServiceCollection AddMailerSettings(
        this IServiceCollection dependencies,
        IConfiguration configuration)
    {
        return dependencies.AddOptions<MailerConfiguration>(configuration, "Mailer");
    }
}
