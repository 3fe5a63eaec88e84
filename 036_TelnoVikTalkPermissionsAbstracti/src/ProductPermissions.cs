/*
 * Groups a product's id and display title with its permission descriptions, holding the array
 * exactly as given.
 */
namespace TelnoVik.Talk.Permissions.Abstractions.Entities;

public class ProductPermissions(string productId, string productTitle, PermissionDescription[] permissions)
{
    public string ProductId { get; } = productId;
    public string ProductTitle { get; } = productTitle;
    public PermissionDescription[] Permissions { get; } = permissions;
}
