/*
 * References one permission, with an init-only Disabled flag that defaults to false.
 */
namespace TelnoVik.Talk.Permissions.Abstractions.Entities;

public class PermissionValue(
    PermissionRef permissionRef)
{
    public PermissionRef PermissionRef { get; } = permissionRef;
    public bool Disabled { get; init; }
}
