/*
 * Wraps ApiResourcePermission records in an array that is empty by default.
 */
namespace TelnoVik.Talk.UserRoles.WebService.Api.Resources;

public class ApiUserResourcePermissions
{
    public ApiResourcePermission[] Permissions { get; init; } = [];
}
