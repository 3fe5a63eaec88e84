/*
 * Holds two optional cache timeouts, expiration and alive, fixed at construction; either stays
 * null when not supplied.
 */
using System;

namespace Portal.ApiKeys;

public class ApiKeyCacheSettings
{
    public ApiKeyCacheSettings(TimeSpan? expirationTimeout = null, TimeSpan? aliveTimeout = null)
    {
        ExpirationTimeout = expirationTimeout;
        AliveTimeout = aliveTimeout;
    }

    public TimeSpan? ExpirationTimeout { get; }
    public TimeSpan? AliveTimeout { get; }
}
