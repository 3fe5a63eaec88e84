/*
 * Supplies an API key and a session id, plus a Type of WithSessionId or WithoutSessionId.
 */
namespace Portal.Common
{
    public interface IAuthenticationProvider
    {
        AuthenticationProviderType Type { get; }

        string GetApiKey();

        string GetSessionId();
    }

    public enum AuthenticationProviderType
    {
        WithSessionId,
        WithoutSessionId
    }
}
