namespace TelnoVik.Talk.UserRoles.WebService.Api.Resources;

/// <summary>
/// Goes into routes by name.
/// </summary>
public enum ApiResourceType
{
    Whiteboard,
    Recordings,
    MessengerRoom
}
