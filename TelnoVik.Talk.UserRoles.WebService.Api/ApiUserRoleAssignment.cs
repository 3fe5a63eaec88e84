/*
 * Carries a single user id, declared non-null but starting as null.
 */
namespace TelnoVik.Talk.UserRoles.WebService.Api;

public class ApiUserRoleAssignment
{
    public string UserId { get; init; } = null!;
}
