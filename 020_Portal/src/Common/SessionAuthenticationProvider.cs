/*
 * Supplies a fixed API key and session id, both set at construction, and reports the session-id
 * mode.
 */
using System;

namespace Portal.Common;

public class SessionAuthenticationProvider : IAuthenticationProvider
{
    private readonly string apiKey;
    private readonly string sessionId;

    public SessionAuthenticationProvider(string apiKey, string sessionId)
    {
        // An empty value is rejected with ArgumentNullException just as null is, so neither getter
        // returns null or empty.
        if (string.IsNullOrEmpty(apiKey)) throw new ArgumentNullException(nameof(apiKey));
        if (string.IsNullOrEmpty(sessionId)) throw new ArgumentNullException(nameof(sessionId));

        this.apiKey = apiKey;
        this.sessionId = sessionId;
    }

    public AuthenticationProviderType Type => AuthenticationProviderType.WithSessionId;

    public string GetApiKey()
    {
        return apiKey;
    }

    public string GetSessionId()
    {
        return sessionId;
    }
}
