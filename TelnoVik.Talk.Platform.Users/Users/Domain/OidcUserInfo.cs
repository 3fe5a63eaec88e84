/*
 * Profile fields from an external sign-in. Key and Login are declared non-nullable but start as
 * null! until assigned; every other field is optional and may stay null.
 */
namespace TelnoVik.Talk.Platform.Users.Domain;

/// <summary>
/// The profile an OpenID Connect provider returns for a signed-in user.
/// </summary>
public class OidcUserInfo
{
    public string Key { get; set; } = null!;
    public string Login { get; set; } = null!;
    public string? Firstname { get; set; }
    public string? Surname { get; set; }
    public string? Patronymic { get; set; }
    public string? Post { get; set; }
    public string? Email { get; set; }
    public string? Picture { get; set; }
    public string? ProfileUrl { get; set; }
    public string? Department { get; set; }
    public string? PortalUserId { get; set; }
    public string? Phone { get; set; }
    public string? InnerPhone { get; set; }
    public string? TownPhone { get; set; }
}
