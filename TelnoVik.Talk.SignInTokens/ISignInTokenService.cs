namespace TelnoVik.Talk.SignInTokens;

public interface ISignInTokenService
{
    /// <summary>
    /// Null for a token that is forged, expired, of another domain or revoked.
    /// </summary>
    Task<SignInToken?> GetToken(string domainId, string token);

    /// <summary>
    /// Stores the session and returns the token string the client sends back.
    /// </summary>
    Task<string> Issue(SignInToken signInToken);

    Task ChangeAnonymousName(string domainId, string tokenKey, string newName);
}

public class SignInTokenSettings
{
    public const string SectionName = "SignInTokens";

    /// <summary>
    /// The HMAC key tokens are signed with; every node of a cluster needs the same one.
    /// </summary>
    public string Secret { get; set; } = string.Empty;

    public TimeSpan Lifetime { get; set; } = TimeSpan.FromDays(30);
}
