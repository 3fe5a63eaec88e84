/*
 * Binds the "Email" configuration section to EmailSettings through the shared AddOptions extension
 * from the common library.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.Common.Extensions;

namespace TelnoVik.Talk.Email.Extensions;

public static class EmailConfigurationExtensions
{
    public static IServiceCollection AddEmailSettings(this IServiceCollection dependencies, IConfiguration configuration) =>
        dependencies.AddOptions<EmailSettings>(configuration, EmailSettings.SectionName);
}
