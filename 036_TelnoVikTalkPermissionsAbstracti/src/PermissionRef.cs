/*
 * Identifies a permission by product id and permission id, with value equality so it can serve as
 * a dictionary key.
 */
namespace TelnoVik.Talk.Permissions.Abstractions.Entities;

public class PermissionRef(
    string productId,
    string permissionId)
{
    public string ProductId { get; } = productId;
    public string PermissionId { get; } = permissionId;

    protected bool Equals(PermissionRef other)
    {
        return ProductId == other.ProductId && PermissionId == other.PermissionId;
    }

    public override bool Equals(object? obj)
    {
        if (ReferenceEquals(null, obj)) return false;
        if (ReferenceEquals(this, obj)) return true;
        // The runtime type must match exactly, so a PermissionRef never equals a derived
        // description that has the same two ids.
        if (obj.GetType() != GetType()) return false;
        return Equals((PermissionRef)obj);
    }

    public override int GetHashCode()
    {
        return HashCode.Combine(ProductId, PermissionId);
    }

    public override string ToString()
    {
        return "Product: " + ProductId + ", Permission: " + PermissionId;
    }
}
