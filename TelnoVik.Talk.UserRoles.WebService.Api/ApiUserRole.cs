/*
 * ApiUserRoleInfo plus an optional user count, which may be null.
 */
namespace TelnoVik.Talk.UserRoles.WebService.Api;

public class ApiUserRole : ApiUserRoleInfo
{
    public int? UsersCount { get; init; }
}
