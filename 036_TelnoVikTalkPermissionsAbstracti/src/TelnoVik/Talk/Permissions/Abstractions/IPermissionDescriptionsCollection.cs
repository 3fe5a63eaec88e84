/*
 * Enumerable set of permission descriptions that also supports lookup by a product-and-permission
 * key.
 */
using TelnoVik.Talk.Permissions.Abstractions.Entities;

namespace TelnoVik.Talk.Permissions.Abstractions;

public interface IPermissionDescriptionsCollection : IEnumerable<PermissionDescription>
{
    bool TryGetValue(PermissionRef permissionRef, out PermissionDescription permissionDescription);
}
