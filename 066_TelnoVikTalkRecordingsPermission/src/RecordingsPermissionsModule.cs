/*
 * Adds the recording roles from Roles.GetResourceRoles as the predefined roles for the Recordings
 * resource type. The service collection passed in is not changed.
 */
using Backyard.Modules;

using Microsoft.Extensions.DependencyInjection;

using TelnoVik.Talk.Permissions.Abstractions.Entities;
using TelnoVik.Talk.UserRoles.WebService.Api.Resources;

namespace TelnoVik.Talk.Recordings.Permissions
{
    public class RecordingsPermissionsModule : IModule
    {
        public void ConfigureDependencies(IServiceCollection dependencies)
        {
            PredefinedResourceRoles.AddPredefinedResourceRoles(ApiResourceType.Recordings, Roles.GetResourceRoles());
        }
    }
}
