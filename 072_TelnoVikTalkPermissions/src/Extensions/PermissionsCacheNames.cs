/*
 * Keys for the three keyed memory caches, shared by their registration and by every lookup that
 * uses them.
 */
namespace TelnoVik.Talk.Permissions.Extensions;

internal static class PermissionsCacheNames
{
    internal const string ActorCache = "ActorPermissionsServiceActor";
    internal const string RoleCache = "ActorPermissionsServiceRole";
    internal const string ProductPermissionsCache = "ActorPermissionsServiceProductPermissions";
}
