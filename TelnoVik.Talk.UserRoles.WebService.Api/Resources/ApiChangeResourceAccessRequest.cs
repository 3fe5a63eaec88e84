namespace TelnoVik.Talk.UserRoles.WebService.Api.Resources;

/// <summary>
/// User id to role id; the role "none" takes the user's access away.
/// </summary>
public class ApiChangeResourceAccessRequest
{
    public Dictionary<string, string>? ResourceUserRoles { get; init; }
}
