/*
 * Request item naming one permission by product and id, with a disabled flag.
 */
namespace TelnoVik.Talk.Permissions.Abstractions.Entities;

public class UserRolePermissionParam
{
    public string? ProductId { get; set; }

    public string? PermissionId { get; set; }

    public bool Disabled { get; set; }
}
