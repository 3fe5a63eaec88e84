/*
 * Reports the session-id mode but returns null for both the API key and the session id.
 */
namespace Portal.Common;

internal class FakeAuthProvider : IAuthenticationProvider
{
    public AuthenticationProviderType Type => AuthenticationProviderType.WithSessionId;

    public string GetApiKey() => null;

    public string GetSessionId() => null;
}
