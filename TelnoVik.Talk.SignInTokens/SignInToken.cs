using Backyard.Data;
using TelnoVik.Talk.Platform.Users.Domain;

namespace TelnoVik.Talk.SignInTokens;

/// <summary>
/// A session in a domain: of a registered user (CreatedBy) or of an anonymous one (AnonymousInfo,
/// with GuestId when the anonymous user signed in as a guest).
/// </summary>
public class SignInToken : IHasPrimaryKey<string>
{
    public string Id { get; set; } = null!;
    public string DomainId { get; set; } = null!;
    /// <summary>
    /// The session id; the token string the client holds is this key signed with its expiry.
    /// </summary>
    public string Key { get; set; } = null!;
    public UserRef CreatedBy { get; set; } = null!;
    public AnonymousInfo? AnonymousInfo { get; set; }
    public string? GuestId { get; set; }
    public bool IsRecorder { get; set; }
    public DateTime CreateDate { get; set; }
    public DateTime ExpirationDate { get; set; }

    public bool IsAnonymous => AnonymousInfo != null;

    public bool IsGuest => IsAnonymous && GuestId != null;
}

public class AnonymousInfo
{
    public string Name { get; set; } = null!;
    public string AnonymousId { get; set; } = null!;
}
