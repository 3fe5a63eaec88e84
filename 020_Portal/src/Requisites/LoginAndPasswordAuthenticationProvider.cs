/*
 * Supplies a portal session id obtained by logging in with a login and password. The id is cached
 * in a process-wide dictionary keyed by the login and password pair, so every provider with the
 * same credentials shares one session. Each cached entry is a Lazy, so concurrent first callers
 * run one login per entry. An entry expires 30 minutes after it is created and is then replaced by
 * a Lazy that refreshes the session with its refresh token, falls back to a fresh login, and waits
 * at most 2.5 seconds. Failures remove the entry so the next call starts over. Login and refresh
 * go through an AuthClient that authenticates with the api key.
 */
using System;
using Vostok.Logging.Abstractions;
using System.Collections.Concurrent;
using Portal.Auth;
using Portal.Common;
using Portal.ClientEx.Common.Authentication;
using Portal.ClientEx.Common.ClusterClient;
using System.Threading.Tasks;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Requisites
{
    /// <summary>
    /// Provides session identifier in portal system by credentials such as login and password.
    /// This provider guarantees that every call of <see cref="GetSessionId"/> will return actual session identifier.
    /// </summary>
    public class LoginAndPasswordAuthenticationProvider: IAuthenticationProvider
    {
        public AuthenticationProviderType Type { get; } = AuthenticationProviderType.WithSessionId;
        /// <summary>
        /// The clock used for expiry. It is internal and not readonly, so it can be replaced after
        /// construction.
        /// </summary>
        internal ITimeService TimeService;
        internal IAuthClient AuthClient;

        /// <summary>
        /// Static, so it is shared by all instances. Wrapping each value in a Lazy means that even
        /// if GetOrAdd creates several candidates, only the stored one is ever evaluated.
        /// </summary>
        internal static readonly ConcurrentDictionary<Tuple<string, string>, Lazy<SessionCacheInfo>> Sessions =
            new ConcurrentDictionary<Tuple<string,string>, Lazy<SessionCacheInfo>>();

        private readonly string apiKey;
        private readonly string login;
        private readonly string password;
        private readonly ILog log;

        private readonly Tuple<string, string> sessionsKey;

        /// <summary>
        /// Bounds the whole refresh wait. The same value is passed as the timeout of the refresh
        /// call and of the fallback login.
        /// </summary>
        private static readonly TimeSpan MaxSessionGetTimeout = TimeSpan.FromSeconds(2.5);

        internal LoginAndPasswordAuthenticationProvider(
            PortalCredentials portalCredentials,
            ILog log,
            IClusterClientFactory authClusterClientFactory,
            IClusterClientFactory sessionsClusterClientFactory,
            TimeSpan? timeout = null,
            UnderlyingClientSettings underlyingClientSettings = null)
        {
            apiKey = portalCredentials.ApiKey;
            login = portalCredentials.Login;
            password = portalCredentials.Password;
            // A null log becomes a SilentLog, so the log.Warn calls below never need a null check.
            this.log = (log?.ForContext(nameof(LoginAndPasswordAuthenticationProvider))) ?? new SilentLog();
            sessionsKey = Tuple.Create(login, password);

            TimeService = new DefaultTimeService();
            // AuthClient's own requests are authenticated with the api key, not with this
            // provider.
            var apiKeyAuthenticationProvider = new ApiKeyAuthenticationProvider(apiKey);
            var clientSettings = new ClientSettings(apiKeyAuthenticationProvider, this.log, underlyingClientSettings, timeout);
            AuthClient = new AuthClient(clientSettings, authClusterClientFactory, sessionsClusterClientFactory);
        }

        public string GetApiKey()
        {
            return apiKey;
        }

        public string GetSessionId()
        {
            // Object initializers run in order, so the login finishes before the expiry is set.
            // The 30 minutes are counted from the moment the login returns.
            var sessionCacheInfoLazy = Sessions.GetOrAdd(sessionsKey, key => new Lazy<SessionCacheInfo>(() =>
                new SessionCacheInfo
                {
                    SessionResponse = TryAuthenticate(),
                    ExpireDateTime = GetExpirationDateTime()
                }));

            // Gives the code below a non-null object even when Value throws.
            var sessionCacheInfo = new SessionCacheInfo();
            try
            {
                sessionCacheInfo = sessionCacheInfoLazy.Value;
            }
            catch(Exception exception)
            {
                log.Warn($"Exception occured when trying to get session: {exception}");
                // Lazy keeps a thrown exception and rethrows it on every later read, so the entry
                // must be removed to let the next call log in again.
                Sessions.TryRemove(sessionsKey, out _);
            }

            // A failed login is removed too, so the next call retries instead of reusing the
            // stored null.
            if (sessionCacheInfo.SessionResponse == null)
            {
                Sessions.TryRemove(sessionsKey, out _);
                return null;
            }

            RefreshIfNecessary(sessionCacheInfo, sessionCacheInfoLazy);

            // The entry is read again because RefreshIfNecessary may have swapped in a refresh
            // Lazy. Reading Value here is what runs that refresh. If the key is gone by now, the
            // result is null.
            if(Sessions.TryGetValue(sessionsKey, out sessionCacheInfoLazy))
            {
                try
                {
                    sessionCacheInfo = sessionCacheInfoLazy.Value;
                }
                catch(Exception exception)
                {
                    log.Warn($"Exception occured when trying to get session: {exception}");
                    Sessions.TryRemove(sessionsKey, out _);
                    return null;
                }
                return sessionCacheInfo.SessionResponse.Sid;
            }
            return null;
        }

        private void RefreshIfNecessary(
            SessionCacheInfo sessionCacheInfo,
            Lazy<SessionCacheInfo> sessionCacheInfoLazy)
        {
            // Example: an entry created at time t expires at t plus 30 minutes. A call at exactly
            // that moment already refreshes, because the check uses >=.
            if (!(TimeService.GetCurrentUtcTime() >= sessionCacheInfo.ExpireDateTime)) return;

            // TryUpdate replaces the entry only if it is still the Lazy this caller read. When
            // several callers pass expiry at once, one refresh Lazy wins and the others read it.
            Sessions.TryUpdate(sessionsKey,
                new Lazy<SessionCacheInfo>(() =>
                {
                    var updatedSessionResponse = TryRefreshSessionOrAuthenticate(sessionCacheInfo);
                    if (updatedSessionResponse == null)
                    {
                        // When refresh gives nothing, the expired info is kept. Its past expiry
                        // makes the next call try to refresh again.
                        return sessionCacheInfo;
                    }
                    return new SessionCacheInfo
                    {
                        SessionResponse = updatedSessionResponse,
                        ExpireDateTime = GetExpirationDateTime()
                    };
                }), sessionCacheInfoLazy);
        }

        /// <summary>
        /// Нужен для того чтобы не допустить бесконечную задержку
        /// </summary>
        private SessionResponse TryRefreshSessionOrAuthenticate(SessionCacheInfo sessionCacheInfo)
        {
            var timeoutTask = Task.Delay(MaxSessionGetTimeout);
            var sessionGetTask = Task.Run(() =>
            {
                    // если успеет попробуем обновить сессию
                var refreshSessionRequest = new RefreshSessionRequest(sessionCacheInfo.SessionResponse.Sid,
                    sessionCacheInfo.SessionResponse.RefreshToken);
                var sessionRefreshed =
                    AuthClient.RefreshSession(refreshSessionRequest, MaxSessionGetTimeout).Result;
                if (sessionRefreshed.IsSuccessful())
                {
                    return sessionRefreshed.Response;
                }

                // A timed-out refresh returns null without a fallback login, so the caller keeps
                // the old session.
                if(sessionRefreshed.ServiceResponseCode == (long)ResponseCode.RequestTimeout)
                {
                    return null;
                }
                // Any other refresh failure falls back to a full login, with the same 2.5-second
                // limit.
                return TryAuthenticate(MaxSessionGetTimeout);
            });

            // Whichever finishes first wins. If the delay wins, the session task keeps running and
            // its result is dropped.
            var completedTask = Task.WhenAny(timeoutTask, sessionGetTask).Result;

            // если случился таймаут возвращаем сессию null
            // иначе возвращаем сессию всё равно
            if(completedTask == sessionGetTask)
            { 
                // The task has already completed. If it faulted, its exception escapes through the
                // Lazy to the catch blocks in GetSessionId, which remove the entry.
                return sessionGetTask.Result;
            }
            return null;
        }

        private SessionResponse TryAuthenticate(TimeSpan? timeout = null)
        {
            var authByPassRequest = new AuthByPassRequest(login, password);
            var sessionResult = AuthClient.AuthByPassAsync2(authByPassRequest,
                    timeout)
                .Result;
            // Returns null on failure. GetSessionId treats a null response as a failed login and
            // removes the cache entry.
            if (sessionResult.IsSuccessful())
            {
                return sessionResult.Response;
            }
            log.Warn("Не удалось аутентифицироваться по логину {login}.", login);
            return null;
        }

        private DateTime GetExpirationDateTime()
        {
            // The expiry is computed from the local clock and does not come from the session
            // response.
            return TimeService.GetCurrentUtcTime().Add(TimeSpan.FromMinutes(30));
        }
    }
}
