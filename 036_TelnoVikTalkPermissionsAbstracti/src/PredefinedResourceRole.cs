/*
 * Record of a role id with permission ids, plus a static registry of predefined roles for each API
 * resource type.
 */
using TelnoVik.Talk.UserRoles.WebService.Api.Resources;

namespace TelnoVik.Talk.Permissions.Abstractions.Entities;

public record PredefinedResourceRole(string RoleId, string[] Permissions);

public class PredefinedResourceRoles
{
    public static void AddPredefinedResourceRoles(ApiResourceType resourceType, ApiResourceRoles roles)
    {
        // The first registration for a resource type wins; later calls for that type are silently
        // ignored.
        Map.TryAdd(resourceType, roles);
    }

    private static readonly IDictionary<ApiResourceType, ApiResourceRoles> Map = new Dictionary<ApiResourceType, ApiResourceRoles>();

    public static IReadOnlyDictionary<ApiResourceType, ApiResourceRoles> All { get; } = Map.AsReadOnly();
}
