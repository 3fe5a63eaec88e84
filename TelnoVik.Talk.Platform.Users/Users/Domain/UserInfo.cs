/*
 * Identifies who acted, either a registered user or an anonymous one. Create and CreateAnonymous
 * fill the matching fields, and GetId and GetSurnameFirstName branch on IsAnonymous.
 */
namespace TelnoVik.Talk.Platform.Users.Domain;

/// <summary>
/// Who did something: a registered user (UserId set) or an anonymous one (AnonymousId set).
/// </summary>
public class UserInfo
{
    public string? UserId { get; set; }
    public string? Surname { get; set; }
    public string? Firstname { get; set; }
    public string? UserKey { get; set; }
    public string? Login { get; set; }
    public string? AnonymousId { get; set; }
    public string? AnonymousName { get; set; }

    /// <summary>
    /// Decided by UserId alone, so an instance with neither id set counts as anonymous.
    /// </summary>
    public bool IsAnonymous => UserId == null;

    public static UserInfo Create(string userId, string? surname, string? firstname, string? key, string? login) =>
        new() { UserId = userId, Surname = surname, Firstname = firstname, UserKey = key, Login = login };

    public static UserInfo CreateAnonymous(string? anonymousName, string? anonymousId) =>
        new() { AnonymousName = anonymousName, AnonymousId = anonymousId };

    public string? GetId() => IsAnonymous ? AnonymousId : UserId;

    public string GetSurnameFirstName() => IsAnonymous ? AnonymousName ?? string.Empty : UserExtensionsInternal.JoinNames(Surname, Firstname);
}

internal static class UserExtensionsInternal
{
    /// <summary>
    /// Joins non-blank parts with single spaces; for example, (" ", "Anna") gives "Anna".
    /// </summary>
    public static string JoinNames(params string?[] parts) => string.Join(" ", parts.Where(p => !string.IsNullOrWhiteSpace(p)));
}
