/*
 * Wraps an array of ApiUserResourceRole entries that is empty by default.
 */
namespace TelnoVik.Talk.UserRoles.WebService.Api.Resources;

public class ApiUserResourcesRoles
{
    public ApiUserResourceRole[] Roles { get; init; } = [];
}
