/*
 * Defines the owner, editor and viewer roles for recordings in two forms: as
 * PredefinedResourceRole fields and as an ApiResourceRoles value. Both forms take their
 * permissions from the same Permission arrays, so a role's contents are edited in one place.
 */
using System.Linq;

using TelnoVik.Talk.Permissions.Abstractions.Entities;
using TelnoVik.Talk.UserRoles.WebService.Api.Resources;

namespace TelnoVik.Talk.Recordings.Permissions
{
    public class Roles : RolesBase
    {
        /// <summary>
        /// These initializers can use the role-id constants declared below them because const
        /// values are fixed when the code is compiled.
        /// </summary>
        public static readonly PredefinedResourceRole Owner = new PredefinedResourceRole(OwnerRoleId, Permission.OwnerPermissions);
        public static readonly PredefinedResourceRole Editor = new PredefinedResourceRole(EditorRoleId, Permission.EditorPermissions);
        public static readonly PredefinedResourceRole Viewer = new PredefinedResourceRole(ViewerRoleId, Permission.ViewerPermissions);

        public const string OwnerRoleId = "owner";
        public const string EditorRoleId = "editor";
        public const string ViewerRoleId = "viewer";

        public static ApiResourceRoles GetResourceRoles()
        {
            // Wraps each permission id in an ApiResourcePermission and builds new arrays on every
            // call. Owner and editor each get four permissions and viewer gets one.
            return new ApiResourceRoles(ApiResourceType.Recordings,
                                        new ApiResourceRole(OwnerRoleId, Permission.OwnerPermissions.Select(x => new ApiResourcePermission(x)).ToArray()),
                                        new ApiResourceRole(EditorRoleId, Permission.EditorPermissions.Select(x => new ApiResourcePermission(x)).ToArray()),
                                        new ApiResourceRole(ViewerRoleId, Permission.ViewerPermissions.Select(x => new ApiResourcePermission(x)).ToArray()));
        }
    }
}
