namespace TelnoVik.Talk.UserRoles.WebService.Api;

/// <summary>
/// The next page is asked for with NextPageToken; null means the last page.
/// </summary>
public class ApiUsersRolesPage
{
    public ApiUsersRolesInfo[] Users { get; init; } = [];
    public string? NextPageToken { get; init; }
}
