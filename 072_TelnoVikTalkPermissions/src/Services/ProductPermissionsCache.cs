/*
 * Keeps each product's permissions from the user-roles web service in a keyed in-memory cache for
 * ten minutes, with the product id as the key. GetOrCreate fetches from the service only when the
 * entry is absent, and Invalidate removes the entry so the next GetOrCreate fetches it again.
 */
using Microsoft.Extensions.DependencyInjection;

using TelnoVik.Talk.DistributedCache.Abstractions;
using TelnoVik.Talk.UserRoles.WebService.Api;
using TelnoVik.Talk.UserRoles.WebService.Client;

namespace TelnoVik.Talk.Permissions.Services;

public sealed class ProductPermissionsCache : IProductPermissionsCache
{
    private static readonly TimeSpan CacheDuration = TimeSpan.FromMinutes(10);

    private readonly ITalkInMemoryCache _permissionsByProduct;
    private readonly IUserRolesWebServiceClient _userRolesWebServiceClient;

    public ProductPermissionsCache(
        IUserRolesWebServiceClient userRolesWebServiceClient,
        [FromKeyedServices("ActorPermissionsServiceProductPermissions")]
        ITalkInMemoryCache permissionsByProduct)
    {
        _userRolesWebServiceClient = userRolesWebServiceClient;
        _permissionsByProduct = permissionsByProduct;
    }

    public async Task<ApiUserRolesProductPermissions?> GetOrCreate(string productId)
        => await _permissionsByProduct.GetOrCreate(productId, async _ =>
        {
            // Asks the service for just this one product and keeps only the entry whose id
            // matches, so an unknown product yields null.
            var productPermissions = await _userRolesWebServiceClient.GetPermissions(new[] {productId});
            return productPermissions.FirstOrDefault(x => x.ProductId == productId);
        }, CacheDuration);

    public async Task Invalidate(string productId)
    {
        await _permissionsByProduct.Remove(productId);
    }
}
