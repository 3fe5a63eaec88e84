/*
 * Holds the settings a client needs: a required authentication provider and log, a default
 * timeout, optional underlying client settings, and API-key cache settings that stay null until
 * caching is enabled.
 */
using Portal.ApiKeys;
using System;
using Vostok.Logging.Abstractions;

namespace Portal.Common;

public class ClientSettings
{
    /// <summary>
    /// The null cast picks the overload that takes UnderlyingClientSettings, so this constructor
    /// passes no underlying settings.
    /// </summary>
    public ClientSettings(IAuthenticationProvider authProvider, ILog log, TimeSpan? defaultTimeout = default)
        : this(authProvider, log, (UnderlyingClientSettings)null, defaultTimeout)
    { }

    public ClientSettings(IAuthenticationProvider authProvider, ILog log, UnderlyingClientSettings underlyingClientSettings, TimeSpan? defaultTimeout = default)
    {
        AuthProvider = authProvider ?? throw new ArgumentNullException(nameof(authProvider));
        VostokLog = log ?? throw new ArgumentNullException(nameof(log));
        // An omitted or null timeout becomes 30 seconds, and an explicit value is kept as is.
        DefaultTimeout = defaultTimeout ?? TimeSpan.FromSeconds(30);
        this.UnderlyingClientSettings = underlyingClientSettings;
    }

    public IAuthenticationProvider AuthProvider { get; }
    public TimeSpan DefaultTimeout { get; }
    public ApiKeyCacheSettings ApiKeyCacheSettings { get; private set; }
    public UnderlyingClientSettings UnderlyingClientSettings { get; }

    /// <summary>
    /// Включить кеширование apikey. После разрешения не возможно выключить.
    /// </summary>
    public void EnableResolveApiKeyWithCaching(ApiKeyCacheSettings settings = null)
    {
        // Only this method sets the property. A null argument installs a default
        // ApiKeyCacheSettings, and a second call replaces the earlier value.
        ApiKeyCacheSettings = settings ?? new ApiKeyCacheSettings();
    }

    public ILog VostokLog { get; }
}
