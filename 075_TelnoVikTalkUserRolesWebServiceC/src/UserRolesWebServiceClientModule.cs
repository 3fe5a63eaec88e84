/*
 * Backyard module that declares a dependency on TalkClientCommonModule and registers the
 * user-roles client.
 */
using Backyard.Modules;

using Microsoft.Extensions.DependencyInjection;

using Talk.Platform.Client.Common;
using TelnoVik.Talk.UserRoles.WebService.Client;

namespace TelnoVik.Talk.UserRoles.WebService.Client;

[DependsOn(typeof(TalkClientCommonModule))]
public class UserRolesWebServiceClientModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        // Singleton, so one client instance is shared by every consumer of the interface.
        dependencies.AddSingleton<IUserRolesWebServiceClient, UserRolesWebServiceClient>();
    }
}
