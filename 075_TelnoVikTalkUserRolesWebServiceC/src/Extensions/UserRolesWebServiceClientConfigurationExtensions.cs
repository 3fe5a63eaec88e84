/*
 * Binds the client settings from the root section UserRolesWebService, then fills gaps from the
 * caller's arguments. It also registers the resolved value as a plain singleton, so consumers can
 * inject the settings class without IOptions.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;

using TelnoVik.Talk.UserRoles.WebService.Client.Configuration;

namespace TelnoVik.Talk.UserRoles.WebService.Client.Extensions;

public static class UserRolesWebServiceClientConfigurationExtensions
{
    /// <summary>
    /// Регистрирует конфигурацию для UserRolesWebServiceClient из секции "UserRolesWebService" конфиг коренной.
    /// </summary>
    public static IServiceCollection AddUserRolesWebServiceClientSettings(this IServiceCollection dependencies, IConfiguration configuration, string clientId, int? defaultTimeoutInMs = null)
    {
        // Разделены две строки, чтобы section был доступен в анонимной функции
        var section = configuration.GetSection("UserRolesWebService");
        dependencies.AddOptions<UserRolesWebServiceClientConfiguration>()
            .Bind(section)
            .Configure(opts =>
            {
                // Configure runs after Bind, so a ClientId present in configuration wins over the
                // argument.
                opts.ClientId ??= clientId;
                // Url is read again as a string and overwritten here, so a missing key makes the
                // Uri constructor throw when the options value is first built.
                opts.Url = new Uri(section.GetValue<string>("Url")!);
                // The default applies only when configuration left TimeoutInMs unset: config 5000
                // with default 3000 keeps 5000.
                if (defaultTimeoutInMs.HasValue && opts.TimeoutInMs == null)
                    opts.TimeoutInMs = defaultTimeoutInMs;
            });
        dependencies.AddSingleton(sp => sp.GetRequiredService<IOptions<UserRolesWebServiceClientConfiguration>>().Value);
        return dependencies;
    }
}
