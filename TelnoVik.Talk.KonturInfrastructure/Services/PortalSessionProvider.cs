/*
 * Caches one portal session per provider with double-checked locking: a read of the volatile field
 * serves a cached session without waiting, and a one-slot semaphore lets only one caller sign in
 * while the rest wait and reuse its result. Each CreateForPortalUser call makes a new provider
 * with its own cache and lock, so providers don't share sessions.
 */
using System.Net.Http.Json;
using TelnoVik.Talk.KonturInfrastructure.Configuration;

namespace TelnoVik.Talk.KonturInfrastructure.Services;

/// <summary>
/// Signs in by login and password (login in the query, password in the body) and keeps the session
/// until it is invalidated.
/// </summary>
public class PortalSessionProvider : IPortalSessionProvider
{
    public PortalSessionProvider(PortalServiceConfiguration configuration, string login, string password, IHttpClientFactory httpClientFactory)
    {
        _configuration = configuration;
        _login = login;
        _password = password;
        _httpClientFactory = httpClientFactory;
    }

    public async Task<string> GetSession()
    {
        var session = _session;
        if (session != null)
            return session;

        await _lock.WaitAsync();
        try
        {
            // The re-check under the lock keeps queued callers from signing in again; if SignIn
            // throws, the field stays null, finally frees the lock, and the next call retries.
            return _session ??= await SignIn();
        }
        finally
        {
            _lock.Release();
        }
    }

    public void InvalidateSession() => _session = null;

    private async Task<string> SignIn()
    {
        using var client = _httpClientFactory.CreateClient();
        client.BaseAddress = new Uri(_configuration.AuthUrl);
        client.DefaultRequestHeaders.Add("x-Auth-CustomToken", _configuration.PortalApiKey);

        using var response = await client.PostAsJsonAsync($"auth/v5.13/authenticate-by-pass?login={Uri.EscapeDataString(_login)}", _password);
        if (!response.IsSuccessStatusCode)
            throw new Exception($"Не удалось получить сессию портала: {(int)response.StatusCode}");

        var sessionResponse = await response.Content.ReadFromJsonAsync<SessionResponse>();
        return sessionResponse?.SessionId ?? throw new Exception("Портал не вернул сессию");
    }

    private record SessionResponse(string? SessionId);

    private readonly PortalServiceConfiguration _configuration;
    private readonly string _login;
    private readonly string _password;
    private readonly IHttpClientFactory _httpClientFactory;
    private readonly SemaphoreSlim _lock = new(1, 1);
    private volatile string? _session;
}

public class PortalSessionProviderFactory(PortalServiceConfiguration configuration, IHttpClientFactory httpClientFactory) : IPortalSessionProviderFactory
{
    public IPortalSessionProvider CreateForPortalUser() =>
        new PortalSessionProvider(configuration, configuration.PortalUserLogin, configuration.PortalUserPassword, httpClientFactory);
}
