using Backyard.Modules;

using Microsoft.Extensions.DependencyInjection;

using TelnoVik.Talk.Actors;
using TelnoVik.Talk.Permissions.Services;
using TelnoVik.Talk.Resources.Access;
using TelnoVik.Talk.UserRoles.WebService.Client;

namespace TelnoVik.Talk.Permissions;

/// <summary>
/// The keyed caches the services read come from AddPermissionSettings, called by the host.
/// </summary>
[DependsOn(typeof(ActorsModule), typeof(ResourcesAccessModule), typeof(UserRolesWebServiceClientModule))]
public class PermissionsModule : Module
{
    /// <summary>
    /// All four services are singletons and live as long as the container; what they depend on
    /// comes from the modules listed in DependsOn.
    /// </summary>
    public override void ConfigureDependencies(IServiceCollection dependencies) =>
        dependencies.AddSingleton<IProductPermissionsCache, ProductPermissionsCache>()
                    .AddSingleton<IPermissionsService, PermissionsService>()
                    .AddSingleton<IUserRolesService, UserRolesService>()
                    .AddSingleton<IActorPermissionsService, ActorPermissionsService>();
}
