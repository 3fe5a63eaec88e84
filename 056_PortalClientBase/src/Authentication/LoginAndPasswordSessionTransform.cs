/*
 * Adds an "auth.sid" Authorization header holding a session obtained by login and password.
 * Sessions live in a static cache shared by every instance and keyed by the (login, password)
 * pair, and each entry is a lazy task, so concurrent callers with one key share a single
 * authentication. A stored session is trusted for 30 minutes. After that, its entry is swapped for
 * a task that first refreshes the session with its refresh token and otherwise authenticates
 * again. A failed first authentication removes the entry, and requests that already carry an
 * Authorization header pass through unchanged.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Portal.Client.Base.Authentication.AuthClient;
using Portal.Client.Base.Authentication.AuthClient.Models;
using Vostok.Clusterclient.Core.Model;
using Vostok.Clusterclient.Core.Transforms;
using Vostok.Logging.Abstractions;

namespace Portal.Client.Base.Authentication
{
    internal class LoginAndPasswordSessionTransform : IAsyncRequestTransform, IRequestTransformMetadata
    {
        private readonly IInternalAuthClient authClient;
        private readonly IInternalSessionsClient sessionsClient;
        private readonly ILog log;
        private readonly ITimeProvider timeProvider;
        /// <summary>
        /// Invoked on every request to build the cache key, so a changed login or password selects
        /// a different cache entry.
        /// </summary>
        internal readonly Func<Task<string>> GetLoginTaskFunc;
        internal readonly Func<Task<string>> GetPasswordTaskFunc;
        /// <summary>
        /// Static, so instances using the same login and password share one session; a Lazy that
        /// loses GetOrAdd or TryUpdate is dropped before its task ever starts.
        /// </summary>
        internal static readonly ConcurrentDictionary<(string Login, string Password), 
            Lazy<Task<SessionCacheInfo>>> Sessions = 
            new ConcurrentDictionary<(string, string), Lazy<Task<SessionCacheInfo>>>();

        /// <summary>
        /// Evaluated when the result is stored, after the network call, so the 30 minutes count
        /// from receipt of the session.
        /// </summary>
        private DateTime After30Minutes => timeProvider.GetNowTime().AddMinutes(30);

        /// <summary>
        /// Awaits login then password, one after the other.
        /// </summary>
        private async Task<(string Login, string Password)> GetSessionsKey()
        {
            string login = await GetLoginTaskFunc().ConfigureAwait(false);
            string password = await GetPasswordTaskFunc().ConfigureAwait(false);
            return (login, password);
        }

        /// <summary>
        /// Takes every dependency directly, so no request senders are built here.
        /// </summary>
        internal LoginAndPasswordSessionTransform(
            IInternalAuthClient authClient,
            IInternalSessionsClient sessionsClient,
            ILog log,
            ITimeProvider timeProvider,
            Func<Task<string>> getLoginTaskFunc,
            Func<Task<string>> getPasswordTaskFunc)
        {
            this.authClient = authClient;
            this.sessionsClient = sessionsClient;
            this.log = log;
            this.timeProvider = timeProvider;
            GetLoginTaskFunc = getLoginTaskFunc;
            GetPasswordTaskFunc = getPasswordTaskFunc;
        }

        /// <summary>
        /// Builds senders for "Portal.Auth.Api" and "Portal.Sessions.Api", each authenticated by
        /// the API key delegate; the login and password delegates are set by the public constructor
        /// chained to it.
        /// </summary>
        private LoginAndPasswordSessionTransform(
            ILog log,
            Func<Task<string>> getApiKeyFunc)
        {
            this.timeProvider = new RealTimeProvider();
            this.log = log;
            
            var authRequestSender = RequestSenderBuilder.StartNew("Portal.Auth.Api", "default")
                .WithClientLog(log)
                .WithAsyncApiKeyAuthentication(getApiKeyFunc)
                .Build();
            this.authClient = new InternalAuthClient(authRequestSender);

            var sessionsRequestSender = RequestSenderBuilder.StartNew("Portal.Sessions.Api", "default")
                .WithClientLog(log)
                .WithAsyncApiKeyAuthentication(getApiKeyFunc)
                .Build();
            this.sessionsClient = new InternalSessionsClient(sessionsRequestSender);
        }

        /// <summary>
        /// Same as above, except both senders target the one external URL.
        /// </summary>
        private LoginAndPasswordSessionTransform(
            ILog log,
            Uri externalUrl, 
            Func<Task<string>> getApiKeyFunc)
        {
            this.timeProvider = new RealTimeProvider();
            this.log = log;
            
            var authRequestSender = RequestSenderBuilder.StartNew(externalUrl)
                .WithClientLog(log)
                .WithAsyncApiKeyAuthentication(getApiKeyFunc)
                .Build();
            this.authClient = new InternalAuthClient(authRequestSender);

            var sessionsRequestSender = RequestSenderBuilder.StartNew(externalUrl)
                .WithClientLog(log)
                .WithAsyncApiKeyAuthentication(getApiKeyFunc)
                .Build();
            this.sessionsClient = new InternalSessionsClient(sessionsRequestSender);
        }
        
        public LoginAndPasswordSessionTransform(
            Func<Task<string>> getLoginTaskFunc,
            Func<Task<string>> getPasswordTaskFunc,
            Func<Task<string>> getApiKeyFunc,
            ILog log) : this(log, getApiKeyFunc)
        {
            GetLoginTaskFunc = getLoginTaskFunc;
            GetPasswordTaskFunc = getPasswordTaskFunc;
        }
        
        public LoginAndPasswordSessionTransform(
            Func<Task<string>> getLoginTaskFunc,
            Func<Task<string>> getPasswordTaskFunc,
            Func<Task<string>> getApiKeyFunc,
            Uri externalUrl, 
            ILog log) : this(log, externalUrl, getApiKeyFunc)
        {
            GetLoginTaskFunc = getLoginTaskFunc;
            GetPasswordTaskFunc = getPasswordTaskFunc;
        }

        /// <summary>
        /// Returns the session id for the current login and password, or null when none can be
        /// obtained.
        /// </summary>
        internal async Task<string> GetServiceSessionIdAsync()
        {
            var sessionKey = await GetSessionsKey().ConfigureAwait(false);
            // If another caller already added this key, its Lazy is returned and the new one here
            // never runs.
            var sessionCacheInfoLazy = Sessions.GetOrAdd(
                sessionKey,
                new Lazy<Task<SessionCacheInfo>>(async () => await AuthenticateAndCacheAsync(sessionKey).ConfigureAwait(false)));
            
            // Every caller with this key awaits the same task, so the authentication runs once for
            // all of them.
            var sessionCacheInfo = await sessionCacheInfoLazy.Value.ConfigureAwait(false);
            if (sessionCacheInfo.SessionResponse == null)
            {
                Sessions.TryRemove(sessionKey, out _);    // Не получилось аутентифицироваться – в следующий раз пробуем сначала
                return null;
            }
            
            // May replace the cached entry with a refresh task, so the value is read back from the
            // cache below instead of reusing the local one.
            RefreshIfNecessary(sessionCacheInfo, sessionCacheInfoLazy, sessionKey);

            // If another caller removed the key in the meantime, null is returned and the request
            // goes out without a header.
            if (Sessions.TryGetValue(sessionKey, out sessionCacheInfoLazy))
            {
                // When refresh and re-authentication both fail, the task returns the old entry, so
                // the old session id is sent.
                sessionCacheInfo = await sessionCacheInfoLazy.Value.ConfigureAwait(false);
                return sessionCacheInfo.SessionResponse.SessionId;
            }
            return null;
        }

        private void RefreshIfNecessary(
            SessionCacheInfo sessionCacheInfo,
            Lazy<Task<SessionCacheInfo>> sessionCacheInfoTask,
            (string Login, string Password) sessionKey)
        {
            // Example: an entry stored at time T holds T plus 30 minutes; calls before then return
            // here, and later calls start a refresh.
            if (timeProvider.GetNowTime() < sessionCacheInfo.ExpireDateTime)
                return;

            // TryUpdate replaces the entry only if it is still the one this caller read, so
            // concurrent callers on an expired entry install one refresh task between them.
            Sessions.TryUpdate(sessionKey, RefreshOrAuthenticateAndCacheAsync(sessionCacheInfo, sessionKey), sessionCacheInfoTask);
        }

        private Lazy<Task<SessionCacheInfo>> RefreshOrAuthenticateAndCacheAsync(
            SessionCacheInfo sessionCacheInfo, 
            (string Login, string Password) sessionKey)
        {
            // Work is deferred so it runs only if this Lazy wins TryUpdate and is later read.
            return new Lazy<Task<SessionCacheInfo>>(async () =>
            {
                // Refresh is tried first, and a full password authentication runs only when
                // refresh yields null.
                var newSession = await RefreshSessionAsync(sessionCacheInfo).ConfigureAwait(false)
                                 ?? await AuthenticateAsync(sessionKey).ConfigureAwait(false);

                if (newSession == null)
                {
                    // Only a prefix of the old session id is written to the log.
                    var previousSidPrefix = sessionCacheInfo?.SessionResponse?.SessionId?.Substring(0, 48);
                    log.Error($"Ни рефреш, ни повторная аутентификация не сработали! :C прошлый сид: " +
                              previousSidPrefix);
                    // The old entry keeps its expiry time, which has already passed, so the next
                    // call tries refreshing again.
                    return sessionCacheInfo;
                }

                // A successful refresh or re-authentication is trusted for another 30 minutes from
                // now.
                var sessionInfo = new SessionCacheInfo
                {
                    SessionResponse = newSession,
                    ExpireDateTime = After30Minutes
                };
                return sessionInfo;
            });
        }

        [ItemCanBeNull]
        private async Task<SessionResponse> RefreshSessionAsync(SessionCacheInfo sessionCacheInfo)
        {
            // Uses the default timeout because no timeout argument is given.
            var refreshResult = await sessionsClient
                .RefreshSessionAsync(new RefreshSessionRequest
                {
                    SessionId = sessionCacheInfo.SessionResponse.SessionId,
                    RefreshToken = sessionCacheInfo.SessionResponse.RefreshToken
                })
                .ConfigureAwait(false);

            // Null here means the refresh response had a non-success status.
            if (refreshResult == null)
                log.Info($"Не удалось обновить сессию (RefreshSession)");

            return refreshResult;
        }

        /// <summary>
        /// Caches the result even when authentication returned null; GetServiceSessionIdAsync
        /// detects that and removes the entry.
        /// </summary>
        private async Task<SessionCacheInfo> AuthenticateAndCacheAsync((string Login, string Password) sessionKey)
        {
            var sessionResponse = await AuthenticateAsync(sessionKey).ConfigureAwait(false);

            var info = new SessionCacheInfo
            {
                SessionResponse = sessionResponse,
                ExpireDateTime = After30Minutes
            };
            return info;
        }
        
        [ItemCanBeNull]
        private async Task<SessionResponse> AuthenticateAsync((string Login, string Password) sessionKey)
        {
            var (login, password) = sessionKey;
            var authByPassResult = await authClient
                .AuthByPasswordAsync(new AuthByPassRequest
                {
                    Login = login,
                    Password = password
                })
                .ConfigureAwait(false);

            // Only the login is logged, not the password.
            if (authByPassResult == null)
                log.Error($"Не удалось аутентифицироваться по логину {login}.");

            return authByPassResult;
        }

        /// <summary>
        /// Explicit Authorization headers win, and without a session id the request is sent
        /// unauthenticated.
        /// </summary>
        public async Task<Request> TransformAsync(Request request)
        {
            if (request.Headers?.Authorization != null)
                return request;
            
            var sid = await GetServiceSessionIdAsync().ConfigureAwait(false);

            if (string.IsNullOrEmpty(sid))
                return request;

            return request.WithAuthorizationHeader("auth.sid", sid);
        }
    }
}
