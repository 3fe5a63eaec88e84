/*
 * Holds the identity of a connected user in one of three forms: an anonymous guest with a
 * generated UserId, a registered user with profile fields, or an API-key client marked
 * IsApplication. Both constructors reject an empty or whitespace UserId. IsSame compares only the
 * identity fields, and the anonymous name is the only part that can change after creation.
 */
using System.Diagnostics.CodeAnalysis;

namespace TelnoVik.Talk.WebSockets;

public class WsUserInfo
{
    private WsUserInfo(string domainId, string userId, string signInToken, bool isAnonymous, string anonymousName, string anonymousId)
    {
        if (string.IsNullOrWhiteSpace(userId))
            throw new ArgumentException(nameof(userId));
        DomainId = domainId;
        UserId = userId;
        SignInToken = signInToken;
        IsAnonymous = isAnonymous;
        AnonymousName = anonymousName;
        AnonymousId = anonymousId;
    }

    private WsUserInfo(string domainId, string userId, string signInToken, string userKey, string surname, string firstName, string login, string? email, string? post,
                       string? avatarUrl, bool isRecorder, bool isApplication)
    {
        if (string.IsNullOrWhiteSpace(userId))
            throw new ArgumentException(nameof(userId));
        DomainId = domainId;
        UserId = userId;
        SignInToken = signInToken;
        IsAnonymous = false;
        UserKey = userKey;
        Surname = surname;
        FirstName = firstName;
        // Email is stored lowercased with the invariant culture, whatever the current culture is.
        Email = email?.ToLowerInvariant();
        Post = post;
        AvatarUrl = avatarUrl;
        Login = login;

        IsRecorder = isRecorder;
        IsApplication = isApplication;
    }

    public string DomainId { get; }
    public string? UserId { get; }
    public string? UserKey { get; }
    public string? FirstName { get; }
    public string? Surname { get; }
    public string? Email { get; }
    public string? Post { get; }
    public string? AvatarUrl { get; }
    public string? Login { get; }

    /// <summary>
    /// These attributes only guide nullable analysis: when IsAnonymous is false UserId is treated
    /// as non-null, and when it is true AnonymousId and AnonymousName are.
    /// </summary>
    [MemberNotNullWhen(false, nameof(UserId))]
    [MemberNotNullWhen(true, nameof(AnonymousId), nameof(AnonymousName))]

    public bool IsAnonymous { [MemberNotNullWhen(false, nameof(UserId))][MemberNotNullWhen(true, nameof(AnonymousId), nameof(AnonymousName))] get; }

    public string? AnonymousName { get; private set; }

    public string? SignInToken { get; }

    public bool IsRecorder { get; }

    public bool IsApplication { get; }
    /// <summary>
    /// API-key clients have IsApplication set, so they never count as registered users even when
    /// they have a UserId.
    /// </summary>
    public bool IsRegisteredUser => !string.IsNullOrEmpty(UserId)
                                    && IsAnonymous == false
                                    && IsApplication == false;

    public string? AnonymousId { get; }

    public static WsUserInfo CreateAnonymous(string domainId, string anonymousName, string anonymousId, string signInToken)
    {
        // A new Guid is generated on each call, so two anonymous infos from separate calls never
        // match in IsSame, even with the same anonymous id and name.
        return new WsUserInfo(domainId, Guid.NewGuid().ToString(), signInToken, true, anonymousName, anonymousId);
    }

    public static WsUserInfo CreateForUser(string domainId, string userId, string userKey,
                                           string surName, string firstName, string? login, string? email,
                                           string? post = null, string? avatarUrl = null,
                                           string signInToken = "",
                                           bool isRecorder = false)
    {
        return new WsUserInfo(domainId, userId, signInToken, userKey, surName, firstName, login, email, post, avatarUrl, isRecorder, false);
    }

    public static WsUserInfo CreateForApiKey(string apiKey, string? clientName, string? clientId)
    {
        // The API key is stored as UserKey and the client name as FirstName. A null clientId
        // becomes an empty UserId, which the constructor rejects with ArgumentException.
        return new WsUserInfo(string.Empty, clientId ?? string.Empty, string.Empty, apiKey, string.Empty, clientName ?? string.Empty, string.Empty, null, null, null, false, true);
    }

    public bool IsSame(WsUserInfo user)
    {
        return AnonymousId == user.AnonymousId && AnonymousName == user.AnonymousName && UserId == user.UserId;
    }

    public string? SurnameFirstName
    {
        // Null parts join as empty strings: Surname "A" and FirstName "B" give "A B", and an
        // anonymous user gives a single space.
        get { return Surname + " " + FirstName; }
    }

    public void SetAnonymousName(string? newName)
    {
        AnonymousName = newName;
    }
}
