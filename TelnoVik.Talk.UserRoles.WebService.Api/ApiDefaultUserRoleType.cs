namespace TelnoVik.Talk.UserRoles.WebService.Api;

/// <summary>
/// Goes into the route by name, so the names are the service's.
/// </summary>
public enum ApiDefaultUserRoleType
{
    None,
    Admin,
    Guest,
    User,
    AnonymousUser
}
