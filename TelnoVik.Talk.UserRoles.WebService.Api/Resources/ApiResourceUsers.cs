/*
 * Users of a resource, each paired with a complete ApiResourceRole; the list is empty by default.
 */
namespace TelnoVik.Talk.UserRoles.WebService.Api.Resources;

public class ApiResourceUsers
{
    public ApiResourceUser[] Users { get; init; } = [];
}

public class ApiResourceUser
{
    public string UserId { get; init; } = null!;
    public ApiResourceRole ResourceRole { get; init; } = null!;
}
