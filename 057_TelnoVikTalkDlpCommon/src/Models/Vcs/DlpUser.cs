/*
 * Identity of a user in Vcs events. Every field is required, so callers must set all five at
 * construction.
 */
namespace TelnoVik.Talk.Dlp.Common.Models.Vcs;

public sealed class DlpUser
{
    public required string UserId { get; init; }
    public required string Login { get; init; }
    public required string Email { get; init; }
    public required string Name { get; init; }
    public required DlpUserType UserType { get; init; }

    /// <summary>
    /// Anonymous users get Login and Email set to null despite the non-nullable types, so readers
    /// must check for null before using them.
    /// </summary>
    public static DlpUser CreateAnonymous(string anonymousId, string anonymousName) =>
        new ()
        {
            UserId = anonymousId,
            Name = anonymousName,
            Login = null!,
            Email = null!,
            UserType = DlpUserType.Anonymous,
        };
}
