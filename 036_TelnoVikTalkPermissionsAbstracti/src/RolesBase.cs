/*
 * Holds the reserved role id constant NoneRoleId, whose value is "none".
 */
namespace TelnoVik.Talk.Permissions.Abstractions.Entities;

public class RolesBase
{
    public const string NoneRoleId = "none";
}
