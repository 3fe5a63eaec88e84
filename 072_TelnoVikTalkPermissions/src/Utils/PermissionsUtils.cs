using TelnoVik.Talk.Permissions.Abstractions.Entities;
using TelnoVik.Talk.Permissions.Model;
using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.Permissions.Utils;

/// <summary>
/// Permissions and roles that are not declared here count as enabled and visible.
/// </summary>
internal static class PermissionsUtils
{
    /// <summary>
    /// Unknown product or permission ids yield true; only a declared description can disable a
    /// permission.
    /// </summary>
    public static bool IsPermissionEnabledInDomain(string productId, string permissionId, UserDomain domain)
        => !PermissionDescriptionMap.TryGet(productId, permissionId, out var description) || description.IsEnabledInDomain(domain);

    public static bool IsRoleEnabledInDomain(string roleId, UserDomain domain)
        => !PredefinedUserRoles.TryGet(roleId, out var role) || role.IsEnabledInDomain(domain);

    /// <summary>
    /// Unknown roles count as visible; declared roles use their ClientVisible flag.
    /// </summary>
    public static bool IsClientVisibleRole(string roleId)
        => !PredefinedUserRoles.TryGet(roleId, out var role) || role.ClientVisible;
}
