/*
 * A permission with an id, a title, two visibility flags and optional sub-permission ids, which
 * may be null.
 */
namespace TelnoVik.Talk.UserRoles.WebService.Api;

public class ApiPermission
{
    public string Id { get; init; } = null!;
    public string Title { get; init; } = null!;
    public bool ConstructorVisible { get; init; }
    public bool ClientVisible { get; init; }
    public string[]? SubPermissionIds { get; init; }
}
