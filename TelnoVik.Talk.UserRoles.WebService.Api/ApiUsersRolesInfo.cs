/*
 * One user's id with that user's roles; it is the element type of ApiUsersRolesPage.Users.
 */
namespace TelnoVik.Talk.UserRoles.WebService.Api;

public class ApiUsersRolesInfo
{
    public string UserId { get; init; } = null!;
    public ApiUserRoleInfo[] Roles { get; init; } = [];
}
