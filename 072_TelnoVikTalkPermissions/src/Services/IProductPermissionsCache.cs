/*
 * Loads per-product role permission data by product id and invalidates it per product.
 */
using System.Threading.Tasks;
using TelnoVik.Talk.UserRoles.WebService.Api;

namespace TelnoVik.Talk.Permissions.Services;

public interface IProductPermissionsCache
{
    Task<ApiUserRolesProductPermissions> GetOrCreate(string productId);
    Task Invalidate(string productId);
}
