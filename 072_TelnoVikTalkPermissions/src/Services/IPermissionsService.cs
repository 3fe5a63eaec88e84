/*
 * Resolves a domain's permissions as per-product lists, as a map keyed by PermissionRef, or as a
 * single lookup by reference.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoVik.Talk.Permissions.Abstractions.Entities;
using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.Permissions.Services;

public interface IPermissionsService
{
    Task<ProductPermissions[]> GetDomainProductPermissions(UserDomain domain);
    Task<Dictionary<PermissionRef, PermissionDescription>> GetDomainPermissionsMap(UserDomain domain);
    Task<PermissionDescription> TryGet(UserDomain domain, PermissionRef permissionRef);
}
