/*
 * Looks up the permission descriptions available to a user domain by reading each of the domain's
 * products through the per-product permissions cache and converting them with
 * ToPermissionDescriptions. The two listing methods share GetPermissionsOfAvailableProducts, which
 * skips products whose lookup returned null. TryGet checks a static description map first and
 * falls back to the cache only on a miss.
 */
using TelnoVik.Talk.Permissions.Abstractions.Entities;
using TelnoVik.Talk.Permissions.Abstractions;
using TelnoVik.Talk.Permissions.Utils;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Platform.UserDomains.Extensions;
using TelnoVik.Talk.UserRoles.WebService.Api;

namespace TelnoVik.Talk.Permissions.Services;

public class PermissionsService : IPermissionsService
{
    private readonly IProductPermissionsCache _permissionsByProduct;

    public PermissionsService(IProductPermissionsCache permissionsByProduct)
    {
        _permissionsByProduct = permissionsByProduct;
    }

    public async Task<ProductPermissions[]> GetDomainProductPermissions(UserDomain? domain)
    {
        var productPermissions = await GetPermissionsOfAvailableProducts(domain);
        // Yields one entry per product that returned permissions, in the order GetProductIds
        // produced the ids.
        return productPermissions.Select(x => new ProductPermissions(x.ProductId, x.ProductTitle, x.ToPermissionDescriptions(domain))).ToArray();
    }

    public async Task<Dictionary<PermissionRef, PermissionDescription>> GetDomainPermissionsMap(UserDomain? domain)
    {
        var productPermissions = await GetPermissionsOfAvailableProducts(domain);
        // ToDictionary throws if two descriptions share the same product id and permission id
        // pair.
        var permissions = productPermissions.SelectMany(x => x.ToPermissionDescriptions(domain)).ToDictionary(x => new PermissionRef(x.ProductId, x.PermissionId));
        return permissions;
    }

    public async Task<PermissionDescription?> TryGet(UserDomain? domain, PermissionRef permissionRef)
    {
        // A static map hit returns at once, so the domain has no effect on such results and the
        // cache is not touched.
        if (PermissionDescriptionMap.TryGet(permissionRef.ProductId, permissionRef.PermissionId, out var description))
            return description;
        var permissions = await _permissionsByProduct.GetOrCreate(permissionRef.ProductId);
        // Gives null when the product has no permissions or none carries the requested id; the
        // first match wins.
        return permissions?.ToPermissionDescriptions(domain).FirstOrDefault(p => p.PermissionId == permissionRef.PermissionId);
    }

    private async Task<List<ApiUserRolesProductPermissions>> GetPermissionsOfAvailableProducts(UserDomain? domain)
    {
        var productIds = domain.GetProductIds();
        var permissions = new List<ApiUserRolesProductPermissions>();
        // Cache lookups are awaited one after another, one per product id.
        foreach (var productId in productIds)
        {
            var productPermissions = await _permissionsByProduct.GetOrCreate(productId);
            if (productPermissions != null)
                permissions.Add(productPermissions);
        }

        return permissions;
    }
}
