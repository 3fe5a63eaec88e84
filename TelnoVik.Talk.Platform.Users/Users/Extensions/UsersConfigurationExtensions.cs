/*
 * Binds UsersSettings to the "Users" section; absent keys keep the class defaults, such as five
 * minutes for CacheExpiration. Also builds log scopes from a UserInfo.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.Common.Log;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Platform.Users.Services;

namespace TelnoVik.Talk.Platform.Users.Extensions;

public static class UsersConfigurationExtensions
{
    public static IServiceCollection AddUsersSettings(this IServiceCollection dependencies, IConfiguration configuration)
    {
        dependencies.AddOptions<UsersSettings>().Bind(configuration.GetSection(UsersSettings.SectionName));
        return dependencies;
    }

    /// <summary>
    /// Anonymous actors log their anonymous id and name; registered ones log their id, key and
    /// login.
    /// </summary>
    public static LogContextScope CreateLogContextScope(this UserInfo user) =>
        user.IsAnonymous
            ? LogContextScope.Create(("anonymousId", user.AnonymousId!), ("anonymousName", user.AnonymousName!))
            : LogContextScope.Create(("userId", user.UserId!), ("userKey", user.UserKey!), ("userLogin", user.Login!));
}
