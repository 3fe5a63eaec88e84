/*
 * Names the four whiteboard roles and pairs each with its permission array from Permission. The
 * pairs are exposed in two forms: as PredefinedResourceRole fields, and as an ApiResourceRoles set
 * for the Whiteboard resource type built by GetResourceRoles. Both forms read the same arrays, so
 * they grant the same permissions.
 */
using System.Linq;

using TelnoVik.Talk.Permissions.Abstractions.Entities;
using TelnoVik.Talk.UserRoles.WebService.Api.Resources;

namespace TelnoVik.Talk.Whiteboards.Permissions;

public class Roles : RolesBase
{
    public const string OwnerRoleId = "owner";
    public const string EditorRoleId = "editor";
    public const string ContentEditorRoleId = "content-editor";
    public const string ViewerRoleId = "viewer";

    public static readonly PredefinedResourceRole Owner = new PredefinedResourceRole(OwnerRoleId, Permission.OwnerPermissions);
    public static readonly PredefinedResourceRole Editor = new PredefinedResourceRole(EditorRoleId, Permission.EditorPermissions);
    public static readonly PredefinedResourceRole ContentEditor = new PredefinedResourceRole(ContentEditorRoleId, Permission.ContentEditorPermissions);
    public static readonly PredefinedResourceRole Viewer = new PredefinedResourceRole(ViewerRoleId, Permission.ViewerPermissions);

    /// <summary>
    /// Builds new objects on every call by wrapping each permission id string in an
    /// ApiResourcePermission; for example, the owner role yields 9 of them.
    /// </summary>
    public static ApiResourceRoles GetResourceRoles()
    {
        return new ApiResourceRoles(
            ApiResourceType.Whiteboard,
            new ApiResourceRole(OwnerRoleId, Permission.OwnerPermissions.Select(x => new ApiResourcePermission(x)).ToArray()),
            new ApiResourceRole(EditorRoleId, Permission.EditorPermissions.Select(x => new ApiResourcePermission(x)).ToArray()),
            new ApiResourceRole(ContentEditorRoleId, Permission.ContentEditorPermissions.Select(x => new ApiResourcePermission(x)).ToArray()),
            new ApiResourceRole(ViewerRoleId, Permission.ViewerPermissions.Select(x => new ApiResourcePermission(x)).ToArray()));
    }
}
