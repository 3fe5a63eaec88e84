/*
 * Registers the whiteboard roles from Roles.GetResourceRoles with PredefinedResourceRoles under
 * the Whiteboard resource type during dependency setup, without adding any services itself.
 */
using Backyard.Modules;

using Microsoft.Extensions.DependencyInjection;

using TelnoVik.Talk.Permissions.Abstractions.Entities;
using TelnoVik.Talk.UserRoles.WebService.Api.Resources;

namespace TelnoVik.Talk.Whiteboards.Permissions;

public class WhiteboardsPermissionsModule : IModule
{
    public void ConfigureDependencies(IServiceCollection dependencies)
    {
        PredefinedResourceRoles.AddPredefinedResourceRoles(ApiResourceType.Whiteboard, Roles.GetResourceRoles());
    }
}
