/*
 * Works out, for one HTTP request, which user domain it targets and who is calling, by reading
 * headers, the query string and cookies through the context accessor. The domain id comes from a
 * test header, an X-Domain-Origin header or the request host. GetRequestInfo resolves the caller
 * by trying a session token first, then three kiosk headers, then an application or API key. A
 * non-null domain and the resolved RequestInfo are kept in instance fields, so later calls on the
 * same instance reuse them instead of querying the services again. The Ensure methods wrap the Get
 * methods and turn a missing result into an exception.
 */
using Microsoft.AspNetCore.Http;
using TelnoVik.Talk.Auth;
using TelnoVik.Talk.Common.Configuration;
using TelnoVik.Talk.Common.Exceptions;
using TelnoVik.Talk.Common.Extensions;
using TelnoVik.Talk.Platform.UserDomains.Applications;
using TelnoVik.Talk.Platform.UserDomains.Applications.Domain;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Platform.UserDomains.Services;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Platform.Users.Services;
using TelnoVik.Talk.SignInTokens;
using TelnoVik.Talk.Web.Authorization;
using System;
using System.Threading.Tasks;

namespace TelnoVik.Talk.Web.Context;

internal class HttpExecutionContext : IExecutionContext
{
    private readonly IHttpContextAccessor _accessor;
    private readonly IUsersService _usersService;
    private readonly IUserDomainsService _domains;
    private readonly ISignInTokenService _signInTokens;
    private readonly IDomainApplicationService _applicationService;
    private readonly IPersonalAccessTokenService _personalAccessTokenService;
    private readonly IAuthenticationService _authenticationService;
    private readonly IInternalClientApiKeyResolver _internalClientApiKeyResolver;
    private const string SessionAuthType = "Session";

    public HttpExecutionContext(IHttpContextAccessor accessor,
        IUsersService usersService,
        IUserDomainsService domains,
        ISignInTokenService signInTokens,
        IDomainApplicationService applicationService,
        IPersonalAccessTokenService personalAccessTokenService,
        IAuthenticationService authenticationService,
        IInternalClientApiKeyResolver internalClientApiKeyResolver)
    {
        _accessor = accessor;
        _usersService = usersService;
        _domains = domains;
        _signInTokens = signInTokens;
        _applicationService = applicationService;
        _personalAccessTokenService = personalAccessTokenService;
        _authenticationService = authenticationService;
        _internalClientApiKeyResolver = internalClientApiKeyResolver;
    }

    /// <summary>
    /// Throws UserDomainNotFoundException with the request host even when the id was looked up from
    /// X-Domain-Origin or the test header, so the reported name can differ from the value that was
    /// searched.
    /// </summary>
    public async Task<string> EnsureCurrentDomainId()
    {
        var domainId = await GetCurrentDomainId();
        if (string.IsNullOrEmpty(domainId))
        {
            throw new UserDomainNotFoundException(GetCurrentRequestHost());
        }

        return domainId;
    }
    /// <summary>
    /// Nothing here is cached: each call repeats the header check and the FindDomainId lookup, and
    /// both GetUserSession and GetCurrentDomainInternal call it.
    /// </summary>
    public Task<string?> GetCurrentDomainId()
    {
        // Under the functional-tests runner the id comes only from the TestDomainId header and no
        // lookup is made; without that header the result is null, which callers treat as no
        // domain.
        if (EnvironmentSettings.IsFunctionalTestsRunner())
        {
            if (_accessor.HttpContext!.Request.Headers.TryGetValue("TestDomainId", out var domainIdHeader))
                return Task.FromResult(domainIdHeader.ToString())!;

            return Task.FromResult<string>(null!);
        }

        // An X-Domain-Origin header overrides the host, so a request sent to one host can address
        // the domain found for that origin.
        if (_accessor.HttpContext!.Request.Headers.TryGetValue("X-Domain-Origin", out var domainOriginHeader))
            return _domains.FindDomainId(domainOriginHeader.ToString());

        return _domains.FindDomainId(GetCurrentRequestHost());
    }

    public async Task<string?> EnsureCurrentDomainPublicAddress()
    {
        // Uses the enriched cache slot, so an earlier enriched load on this instance saves a
        // second lookup.
        var domain = await EnsureCurrentDomain(true);
        var publicAddress = await _domains.EnsurePublicDomainAddress(domain);
        return publicAddress.GetPublicAddress();
    }

    public async Task<UserDomain> EnsureCurrentDomain(bool enrich)
    {
        // includeRemoved defaults to true here, so a removed domain is loaded and then rejected by
        // IsRemoved with the same exception as a missing one.
        var domain = await GetCurrentDomain(enrich);
        if (domain == null || domain.IsRemoved)
        {
            throw new UserDomainNotFoundException(GetCurrentRequestHost());
        }
        return domain;
    }
    /// <summary>
    /// Plain and enriched loads are cached separately, keyed only by the enrich flag.
    /// </summary>
    private UserDomain? _currentDomain;
    private UserDomain? _currentDomainEnriched;
    /// <summary>
    /// The includeRemoved value of the first successful call for each enrich flag decides what is
    /// cached, and later calls get that domain whatever they pass. A null result is not kept,
    /// because ??= stores null and the next call loads again.
    /// </summary>
    public async Task<UserDomain?> GetCurrentDomain(bool enrich, bool includeRemoved = true)
    {
        if (enrich)
        {
            return _currentDomainEnriched ??= await GetCurrentDomainInternal(true, includeRemoved);
        }

        return _currentDomain ??= await GetCurrentDomainInternal(false, includeRemoved);
    }

    public string GetCurrentRequestHost()
    {
        return _accessor.HttpContext!.Request.Host.Value;
    }

    /// <summary>
    /// Returns null without calling GetDomainById when no domain id can be found for the request.
    /// </summary>
    private async Task<UserDomain?> GetCurrentDomainInternal(bool enrich, bool includeRemoved)
    {
        var currentDomainId = await GetCurrentDomainId();
        if (string.IsNullOrEmpty(currentDomainId))
        {
            return null;
        }

        return await _domains.GetDomainById(currentDomainId, enrich, includeRemoved);
    }

    public async Task<User> EnsureUserProfile()
    {
        var userProfile = await GetUserProfile();
        if (userProfile == null)
        {
            throw new BadRequestException("Пользователь не найден");
        }
        return userProfile;
    }

    public async Task<User> EnsureUserOrGuestProfile()
    {
        // A resolved user takes precedence; the guest profile is read only when the request did
        // not resolve to a user.
        var userProfile = await GetUserProfile() ?? await GetGuestProfile();
        if (userProfile == null)
        {
            throw new BadRequestException("Пользователь не найден");
        }
        return userProfile;
    }

    public async Task<User?> GetUserProfile()
    {
        // Once _requestInfo is set, GetRequestInfo returns it unchanged, so the reassignment below
        // resolves the caller at most once per instance.
        if (_requestInfo is { IsUser: true })
        {
            return _requestInfo.User;
        }
        _requestInfo = await GetRequestInfo();
        return _requestInfo.IsUser ? _requestInfo.User : null;
    }

    private async Task<User?> GetGuestProfile()
    {
        if (_requestInfo is { IsGuest: true })
        {
            return _requestInfo.Guest;
        }
        _requestInfo = await GetRequestInfo();
        return _requestInfo.IsGuest ? _requestInfo.Guest : null;
    }


    public async Task<SignInToken?> GetUserSession()
    {
        // Session tokens are looked up only within the current domain; with no domain, no token is
        // read and GetRequestInfo falls through to the kiosk and application checks.
        var currentDomainId = await GetCurrentDomainId();
        if (string.IsNullOrEmpty(currentDomainId))
        {
            return null;
        }

        var sessionToken = GetSessionTokenFromRequest();
        // GetSessionTokenFromRequest returns an empty string when no source has a token, which is
        // handled like null.
        if (!string.IsNullOrEmpty(sessionToken))
        {
            return await _signInTokens.GetToken(currentDomainId, sessionToken);
        }

        return null;
    }

    public async Task<UserInfo> GetUserInfo()
    {
        // Fast path for an already resolved user; any other cached kind falls through to
        // GetRequestInfo, which just returns it.
        if (_requestInfo is { IsUser: true })
        {
            return UserInfo.Create(_requestInfo.User.Id, _requestInfo.User.Surname, _requestInfo.User.Firstname, _requestInfo.User.Key, _requestInfo.User.Login);
        }

        // Application results are not anonymous, but they carry no user, so they are reported with
        // anonymous details.
        _requestInfo = await GetRequestInfo();
        // Guests, anonymous sessions, internal clients and applications all land here; internal
        // clients and applications carry null anonymous name and id.
        if (!_requestInfo.IsUser)
        {
            return UserInfo.CreateAnonymous(_requestInfo.AnonymousName, _requestInfo.AnonymousId);
        }

        return UserInfo.Create(_requestInfo.User.Id, _requestInfo.User.Surname, _requestInfo.User.Firstname, _requestInfo.User.Key, _requestInfo.User.Login);
    }

    /// <summary>
    /// Holds the caller resolved by GetRequestInfo for the life of this instance; several getters
    /// read its flags before falling back to GetRequestInfo.
    /// </summary>
    private RequestInfo? _requestInfo;

    public async Task<RequestInfo> GetRequestInfo()
    {
        if (_requestInfo != null)
        {
            return _requestInfo;
        }

        // A session token beats every header-based method, and the kiosk headers are checked as
        // key, then token, then gadget token, before any application key. A request carrying both
        // a valid session and X-Kiosk-Key resolves to the session's caller.
        var session = await GetUserSession();
        if (session == null)
        {
            // The kiosk paths use EnsureCurrentDomain, so a kiosk header on a request with no
            // known domain throws, whereas the application path returns anonymous.
            if (TryGetHeader("X-Kiosk-Key", out var kioskApiKey))
                _requestInfo = await ExtractRequestByKioskKey(kioskApiKey);
            else if (TryGetHeader("X-Kiosk-Token", out var kioskToken))
                _requestInfo = await ExtractRequestByKioskToken(kioskToken);
            else if (TryGetHeader("X-Kiosk-Gadget-Token", out var kioskGadgetToken))
                _requestInfo = await ExtractRequestByKioskGadget(kioskGadgetToken);
            else
                _requestInfo = await ExtractRequestByApplication();
        }
        else
        {
            _requestInfo = await ExtractRequestByUser(session);
        }

        return _requestInfo;
    }

    public string? GetClientIp()
    {
        return _accessor.HttpContext!.GetClientIp();
    }

    public string? GetDeviceId()
    {
        // The device id reported is the value returned by the GetUserAgent extension.
        return _accessor.HttpContext!.GetUserAgent();
    }

    private async Task<RequestInfo> ExtractRequestByUser(SignInToken signInToken)
    {
        // Anonymous tokens never load the creating user; a guest token yields a guest only if its
        // GuestId still resolves, otherwise it falls back to the token's anonymous details.
        if (signInToken.IsAnonymous)
        {
            if (signInToken.IsGuest)
            {
                var guestUser = await _usersService.GetById(signInToken.GuestId!);
                return guestUser != null ? RequestInfo.CreateGuest(guestUser) : RequestInfo.CreateAnonymous(signInToken.AnonymousInfo?.AnonymousId, signInToken.AnonymousInfo?.Name);
            }

            return RequestInfo.CreateAnonymous(signInToken.AnonymousInfo?.AnonymousId, signInToken.AnonymousInfo?.Name);
        }

        // A token whose creator no longer exists yields an anonymous caller with no id or name.
        var user = await _usersService.GetById(signInToken.CreatedBy.Id);
        if (user == null)
            return RequestInfo.CreateAnonymous();

        // The activity date is touched only on this user path; guest and anonymous sessions leave
        // it alone.
        UpdateLastActivityDate(user);
        return RequestInfo.Create(user);
    }

    private async Task<RequestInfo> ExtractRequestByApplication()
    {
        var apiKey = GetApplicationTokenFromRequest();
        if (string.IsNullOrEmpty(apiKey))
        {
            return RequestInfo.CreateAnonymous();
        }

        // Internal client keys are matched before any domain lookup, so they authenticate even
        // when the request has no resolvable domain.
        if (_internalClientApiKeyResolver.TryResolve(apiKey, out var internalClientType))
            return RequestInfo.CreateInternalClient(internalClientType);

        var domain = await GetCurrentDomain(true);
        // True when the domain is null or removed: null?.IsRemoved gives null, which is not false.
        if (domain?.IsRemoved != false)
            return RequestInfo.CreateAnonymous();

        // Keys with the talkusr. prefix are tried only as personal access tokens, never as
        // application tokens.
        if (IsPersonalAccessToken(apiKey))
            return await ExtractRequestByPersonalAccessToken(domain.Id, apiKey);

        var application = await _applicationService.FindByToken(domain.Id, apiKey);
        if (application == null)
            return RequestInfo.CreateAnonymous();

        UpdateLastActivityDate(application);
        return RequestInfo.Create(application);
    }

    /// <summary>
    /// Ordinal prefix check, so it is case-sensitive: TALKUSR.abc does not match.
    /// </summary>
    private static bool IsPersonalAccessToken(string token) =>
        token.StartsWith("talkusr.", StringComparison.Ordinal);

    private async Task<RequestInfo> ExtractRequestByPersonalAccessToken(string domainId, string token)
    {
        var pat = await _personalAccessTokenService.FindByToken(domainId, token);
        // Removed or expired tokens, like removed or disabled owners below, give an anonymous
        // caller rather than an error.
        if (pat == null || pat.IsRemoved || pat.IsExpired())
            return RequestInfo.CreateAnonymous();

        var user = await _usersService.GetById(pat.UserId);
        if (user == null || user.Removed || user.Disabled)
            return RequestInfo.CreateAnonymous();

        // The token itself decides whether its activity date needs writing.
        if (pat.IsRequiredUpdateLastActivityDate())
            _personalAccessTokenService.UpdateLastActivityDate(pat);

        // The result has IsUser set, so GetUserProfile and GetUserInfo report the token's owner
        // just as for a session user.
        return RequestInfo.CreateForPersonalAccessToken(user, pat);
    }

    /// <summary>
    /// All three kiosk methods follow one pattern: require the domain, authenticate against it, and
    /// return anonymous when authentication yields null.
    /// </summary>
    private async Task<RequestInfo> ExtractRequestByKioskKey(string kioskKey)
    {
        var domain = await EnsureCurrentDomain(true);
        var kioskUser = await _authenticationService.AuthenticateKioskByKey(domain, kioskKey);
        return kioskUser == null ? RequestInfo.CreateAnonymous() : RequestInfo.Create(kioskUser);
    }

    private async Task<RequestInfo> ExtractRequestByKioskToken(string kioskToken)
    {
        var domain = await EnsureCurrentDomain(true);
        var kioskUser = await _authenticationService.AuthenticateKioskByToken(domain, kioskToken);
        return kioskUser == null ? RequestInfo.CreateAnonymous() : RequestInfo.Create(kioskUser);
    }

    private async Task<RequestInfo> ExtractRequestByKioskGadget(string kioskGadgetToken)
    {
        var domain = await EnsureCurrentDomain(true);
        var kioskUser = await _authenticationService.AuthenticateKioskGadgetByToken(domain, kioskGadgetToken);
        return kioskUser == null ? RequestInfo.CreateAnonymous() : RequestInfo.Create(kioskUser);
    }

    private string? GetSessionTokenFromRequest()
    {
        const string expectedHeaderValue = "Session ";
        // Sources in order are the Authorization header, the sessionToken query parameter and the
        // sessionToken cookie. For "Session abc123" the eight-character prefix is cut, leaving
        // abc123; another scheme such as Bearer is ignored and the query and cookie are still
        // checked.
        if (_accessor.HttpContext!.Request.Headers.TryGetValue("Authorization", out var header) && header.ToString().StartsWith(expectedHeaderValue))
        {
            return header.ToString().Substring(expectedHeaderValue.Length);
        }
        if (_accessor.HttpContext!.Request.Query.TryGetValue("sessionToken", out var token))
        {
            return token;
        }
        if (_accessor.HttpContext!.Request.Cookies.TryGetValue("sessionToken", out var cookieToken))
        {
            return cookieToken;
        }
        return string.Empty;
    }

    private void UpdateLastActivityDate(User user)
    {
        var now = DateTime.UtcNow;
        // The write is throttled: it happens only when the date is unset or at least
        // ActivityUpdateTimeSpan old. With a ten-minute span and now 12:00, border is 11:50; a
        // stored 11:55 is left alone, while 11:50 or earlier is updated.
        var border = now.Subtract(User.ActivityUpdateTimeSpan);
        if (!user.LastActivityDate.HasValue || user.LastActivityDate <= border)
            _usersService.UpdateLastActivityDate(user.Id);
    }

    private void UpdateLastActivityDate(DomainApplication application)
    {
        if (application.IsRequiredUpdateLastActivityDate())
            _applicationService.UpdateLastActivityDate(application);
    }

    private string? GetApplicationTokenFromRequest()
    {
        // Unlike most readers here, this one tolerates a missing HttpContext and reports no token.
        if (_accessor.HttpContext == null)
            return null;
        // X-Auth-Token wins over X-API-Key when both are sent.
        if (_accessor.HttpContext!.Request.Headers.TryGetValue("X-Auth-Token", out var authToken))
            return authToken;
        if (_accessor.HttpContext!.Request.Headers.TryGetValue("X-API-Key", out var apiToken))
            return apiToken;
        return null;
    }

    /// <summary>
    /// Checks only that a key header was sent, not that the key is valid.
    /// </summary>
    public bool HasApplicationToken()
    {
        return GetApplicationTokenFromRequest() != null;
    }

    private bool TryGetHeader(string headerName, out string headerValue)
    {
        if (_accessor.HttpContext!.Request.Headers.TryGetValue(headerName, out var outHeaderApiKey))
        {
            headerValue = outHeaderApiKey!;
            return true;
        }
        // headerValue is null whenever false is returned; callers read it only after true.
        headerValue = null!;
        return false;
    }

    public string? GetAppPlatform()
    {
        var context = _accessor.HttpContext;
        if (context == null)
            return null;
        return context.GetAppPlatform();
    }
}
