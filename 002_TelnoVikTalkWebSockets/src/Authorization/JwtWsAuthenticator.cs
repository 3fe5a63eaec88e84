/*
 * Authenticates a request in two steps. First it resolves the domain, which throws for an unknown
 * domain before any token check. Without a sign-in token the caller becomes an anonymous guest;
 * with one, the token is looked up in that domain. Anonymous tokens yield anonymous user info, and
 * other tokens load the creator's profile from the user cache. Under the functional-test runner
 * the domain comes from a test header. Otherwise it comes from the payload's origin, falling back
 * to the request host.
 */
using System;
using System.IO;
using System.Threading.Tasks;

using Backyard.Data;

using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Primitives;

using TelnoVik.Talk.Auth;
using TelnoVik.Talk.Common.Configuration;
using TelnoVik.Talk.Common.Log;
using TelnoVik.Talk.Platform.UserDomains.Services;
using TelnoVik.Talk.Platform.Users.Services;
using TelnoVik.Talk.SignInTokens;
using TelnoVik.Talk.WebSockets.Data;

namespace TelnoVik.Talk.WebSockets.Authorization;

internal class JwtWsAuthenticator : IWsAuthenticator
{
    public JwtWsAuthenticator(
        IUserDomainsService domains,
        ISignInTokenService signInTokens,
        IUsersCache usersCache,
        ILogger<JwtWsAuthenticator> logger)
    {
        _domains = domains;
        _signInTokens = signInTokens;
        _usersCache = usersCache;
        _logger = logger;
    }

    public async Task<WsUserInfo> Authenticate(WsRequest request)
    {
        var requestData = request.ReadData<WsAuthenticateRequestData>();
        var domainId = await EnsureDomainId(request, requestData.DomainOrigin);

        //token пустой, значит анонимный подключился
        if (string.IsNullOrEmpty(requestData.SignInToken))
        {
            var name = requestData.AnonymousName;
            var anonymousId = requestData.AnonymousId;
            if (string.IsNullOrEmpty(name))
                name = "Anonymous user";

            // A supplied secret wins over a client-sent id, and the id is derived from the secret.
            // With neither, IdGenerator.Generate(10) makes a new id.
            if (!string.IsNullOrEmpty(requestData.AnonymousSecret))
            {
                anonymousId = AuthUtils.GenerateAnonymousId(requestData.AnonymousSecret);
            }
            else if (string.IsNullOrEmpty(anonymousId))
            {
                anonymousId = IdGenerator.Generate(10);
            }

            // Token-less guests get an empty token key, unlike anonymous sign-in tokens, which
            // keep theirs.
            return WsUserInfo.CreateAnonymous(domainId, name, anonymousId, string.Empty);
        }

        var signInToken = await _signInTokens.GetToken(domainId, requestData.SignInToken);

        // An unknown token is logged with the domain id in the log scope and then rejected.
        if (signInToken == null)
        {
            using (LogContextScope.Create(
                       ("domainId", domainId)))
            {
                _logger.LogWarning("Передан некорректный сессионный токен");
                throw new UnauthorizedAccessException("Invalid session token");
            }
        }

        // Anonymous tokens carry their own name and id, so no user lookup is needed for them.
        return signInToken.IsAnonymous
            ? WsUserInfo.CreateAnonymous(domainId, signInToken.AnonymousInfo.Name, signInToken.AnonymousInfo.AnonymousId, signInToken.Key)
            : await GetUserInfoFrom(signInToken);
    }

    private async Task<WsUserInfo> GetUserInfoFrom(SignInToken token)
    {
        // Invalidating first means Get cannot return the entry cached before this call.
        await _usersCache.Invalidate(token.CreatedBy.Id);
        var user = await _usersCache.Get(token.CreatedBy.Id);
        return WsUserInfo.CreateForUser(
            token.DomainId,
            user.Id,
            user.Key,
            user.Surname,
            user.Firstname,
            user.Login,
            user.Email,
            user.Post,
            user.AvatarUrl,
            token.Key,
            token.IsRecorder);
    }

    private async Task<string> EnsureDomainId(WsRequest request, string domainOrigin)
    {
        // In functional tests the TestDomainId header replaces domain lookup entirely and must be
        // present.
        if (EnvironmentSettings.IsFunctionalTestsRunner())
        {
            if (request.Context.Headers.TryGetValue("TestDomainId", out var testDomainId))
                return testDomainId.ToString();

            throw new InvalidDataException("Необходимо указать http заголовок TestDomainId");
        }

        // An explicit origin in the payload takes precedence over the host the socket connected
        // to.
        if (!string.IsNullOrEmpty(domainOrigin))
            return await EnsureDomainId(domainOrigin);

        return await EnsureDomainId(request.Context.Host);
    }

    private async Task<string> EnsureDomainId(string domainUrl)
    {
        var domainId = await _domains.FindDomainId(domainUrl, true);
        if (!string.IsNullOrEmpty(domainId))
            return domainId;
        throw new InvalidDataException("Specified domain not found: " + domainUrl);
    }

    private readonly IUserDomainsService _domains;
    private readonly ISignInTokenService _signInTokens;
    private readonly IUsersCache _usersCache;
    private readonly ILogger<JwtWsAuthenticator> _logger;
}
