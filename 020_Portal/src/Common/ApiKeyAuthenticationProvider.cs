/*
 * Supplies an API key without a session id, either as a fixed key checked at construction or as a
 * delegate.
 */
using System;

namespace Portal.Common;

public class ApiKeyAuthenticationProvider : IAuthenticationProvider
{
    private readonly Func<string> apiKeyGetter;

    public ApiKeyAuthenticationProvider(string apiKey)
    {
        if (string.IsNullOrEmpty(apiKey)) throw new ArgumentNullException(nameof(apiKey));
        // The fixed key is wrapped in a delegate so both constructors share one GetApiKey path.
        apiKeyGetter = () => apiKey;
    }

    public ApiKeyAuthenticationProvider(Func<string> apiKeyGetter)
    {
        // The delegate runs on every GetApiKey call, so the key may change between requests, and
        // its result is not checked.
        this.apiKeyGetter = apiKeyGetter ?? throw new ArgumentNullException(nameof(apiKeyGetter));
    }

    public AuthenticationProviderType Type => AuthenticationProviderType.WithoutSessionId;

    public string GetApiKey()
    {
        return apiKeyGetter();
    }

    public string GetSessionId()
    {
        return null;
    }
}
