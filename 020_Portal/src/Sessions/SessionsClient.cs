/*
 * Checks session ids locally, builds requests through SessionsRequestFactory and sends them
 * through a cluster sender set up for the Sessions service. A well-formed id that is not 64
 * hexadecimal characters returns an IncorrectArguments result with 400 and makes no network call,
 * but a null or empty id throws instead. The calls use different request strategies:
 * MinimalTimeFirstFireForking3 for reading session state, Forking2 for batch delete and requisites
 * patch, Sequential1 for refresh, and Forking3 for the rest. The second-factor check is built on
 * top of the session state read.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Portal.Auth;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.Common;
using Portal.DataModel.Auth;
using Vostok.Logging.Abstractions;
using ClientSettings = Portal.Common.ClientSettings;
using HttpStatusCode = System.Net.HttpStatusCode;

namespace Portal.Sessions
{
    internal class SessionsClient : ISessionsClient
    {
        private readonly ILog log;
        private readonly IClusterClientRequestSender sender;
        private readonly SessionsRequestFactory factory;
        /// <summary>
        /// \A and \z anchor the pattern to the whole string, so every character must be a hex
        /// digit; IsValidSessionId adds the exact length of 64.
        /// </summary>
        private readonly Regex sessionIdRegex = new Regex(@"\A\b[0-9a-fA-F]+\b\z", RegexOptions.Compiled);

        /// <summary>
        /// A null settings throws at once. A missing UnderlyingClientSettings is allowed, and the
        /// ?. then passes null as the cluster setup.
        /// </summary>
        internal SessionsClient(ClientSettings settings, IClusterClientFactory clusterClientFactory)
        {
            if (settings == null)
                throw new ArgumentNullException(nameof(settings));

            log = settings.VostokLog;
            factory = new SessionsRequestFactory(settings.AuthProvider);
            sender = new ClusterClientRequestSender(
                clusterClientFactory,
                ServiceResponseHandlerFactory.HandlerFor(ServiceType.Sessions),
                settings.DefaultTimeout,
                log,
                settings.UnderlyingClientSettings?.ToClusterClientSetup());
        }

        public Task<OperationResult<SessionState>> GetSessionStateAsync(string sessionId, TimeSpan? timeout = null)
        {
            // An id of the wrong format comes back as a completed task holding an error result
            // rather than an exception, so callers check the status the same way as for a server
            // error.
            if (!IsValidSessionId(sessionId))
            {
                return Task.FromResult(OperationResult<SessionState>
                    .CreateError(OperationStatus.IncorrectArguments, (int) HttpStatusCode.BadRequest));
            }
            var request = factory.GetSessionStateRequest(sessionId);

            return sender
                .SendAsync<SessionState>(
                    request,
                    RequestStrategy.MinimalTimeFirstFireForking3,
                    log,
                    timeout);
        }

        public async Task<OperationResult<int>> GetSessionsCountAsync(string sessionId, IList<string> excludeTypes, TimeSpan? timeout = null)
        {
            if (!IsValidSessionId(sessionId))
            {
                return OperationResult<int>.CreateError(OperationStatus.IncorrectArguments, (int) HttpStatusCode.BadRequest);
            }
            var request = factory.GetSessionCountRequest(sessionId, excludeTypes);

            var result = await sender
                .SendAsync<SessionsCountResponse>(
                    request,
                    RequestStrategy.Forking3,
                    log,
                    timeout)
                .ConfigureAwait(false);

            // The count is unwrapped into an int. On failure the value is 0 but the failed result
            // is carried along, so callers must check the status rather than read 0 as a real
            // count.
            return result.IsSuccessful()
                ? new OperationResult<int>(result, result.Response.Count)
                : new OperationResult<int>(result, 0);
        }

        public Task<OperationResult> DeleteSessionAsync(string sessionId, TimeSpan? timeout = null)
        {
            if (!IsValidSessionId(sessionId))
                return Task.FromResult(OperationResult.CreateError(OperationStatus.IncorrectArguments, (int) HttpStatusCode.BadRequest));

            var request = factory.DeleteSessionRequest(sessionId);

            return sender
                .SendAsync(
                    request,
                    RequestStrategy.Forking3,
                    log,
                    timeout);
        }

        public Task<OperationResult> DeleteAllSessionsAsync(string sessionId, bool exceptMe, IList<string> excludeTypes = null, TimeSpan? timeout = null)
        {
            if (!IsValidSessionId(sessionId))
                return Task.FromResult(OperationResult.CreateError(OperationStatus.IncorrectArguments, (int) HttpStatusCode.BadRequest));

            var request = factory.DeleteAllSessionsRequest(sessionId, exceptMe, excludeTypes);

            return sender
                .SendAsync(
                    request,
                    RequestStrategy.Forking3,
                    log,
                    timeout);
        }

        public Task<OperationResult> DeleteAllSessionsAsync(DeleteAllSessionsRequest deleteAllSessionsRequest, TimeSpan? timeout = null)
        {
            if (!IsValidSessionId(deleteAllSessionsRequest.SessionId))
                return Task.FromResult(OperationResult.CreateError(OperationStatus.IncorrectArguments, (int) HttpStatusCode.BadRequest));

            var request = factory.DeleteAllSessionsRequest(deleteAllSessionsRequest);

            return sender.SendAsync(
                         request,
                         RequestStrategy.Forking3,
                         log,
                         timeout);
        }

        /// <summary>
        /// Unlike the other overloads, this one does not check givenSid locally; it goes straight
        /// into the request.
        /// </summary>
        public Task<OperationResult> DeleteAllSessionsAsync(Guid userId, string givenSid, IList<string> excludeTypes = null, TimeSpan? timeout = null)
        {
            var request = factory.DeleteAllSessionsRequest(userId, givenSid, excludeTypes);

            return sender
                .SendAsync(
                    request,
                    RequestStrategy.Forking3,
                    log,
                    timeout);
        }

        /// <summary>
        /// A null batch request throws here instead of giving an error result; its contents are not
        /// checked locally.
        /// </summary>
        public Task<OperationResult> BatchDeleteSessionsAsync(DataModel.Auth.Requests.BatchDeleteSessionsRequest batchDeleteSessionsRequest, TimeSpan? timeout = null)
        {
            if (batchDeleteSessionsRequest == null)
                throw new ArgumentNullException(nameof(batchDeleteSessionsRequest));

            var request = factory.BatchDeleteSessionsRequest(batchDeleteSessionsRequest);

            return sender
                .SendAsync(
                    request,
                    RequestStrategy.Forking2,
                    log,
                    timeout);
        }

        /// <summary>
        /// Works in two steps: it reads the session state and then requires at least two provided
        /// factor types. For example, FactorTypesProvided = 1 turns a successful read into a 403
        /// service error with NotValid2Factor.
        /// </summary>
        public async Task<OperationResult<SessionState>> GetSecondFactorSessionState(string sessionId, TimeSpan? timeout = null)
        {
            if (!IsValidSessionId(sessionId))
            {
                return OperationResult<SessionState>.CreateError(OperationStatus.IncorrectArguments, (int) HttpStatusCode.BadRequest);
            }
            var result = await GetSessionStateAsync(sessionId, timeout).ConfigureAwait(false);
            // A failed state read is passed back unchanged, so its original status is kept.
            if (!result.IsSuccessful())
                return result;

            if (result.Response.FactorTypesProvided < 2)
            {
                var errorResult = OperationResultFactory.Instance.CreateServiceError(403, ErrorStatus.NotValid2Factor, new List<string>() { "Сессия не двухфакторная" });
                return new OperationResult<SessionState>(errorResult, null);
            }

            return result;
        }

        /// <summary>
        /// The IP address is ignored; the call only forwards to the overload without it.
        /// </summary>
        [Obsolete("Use without IP")]
        public Task<OperationResult<SessionState>> GetSecondFactorSessionState(string sessionId, string ipAddress, TimeSpan? timeout = null)
        {
            return GetSecondFactorSessionState(sessionId, timeout);
        }

        /// <summary>
        /// The id is not checked here, because Sid may be null; in that case the factory falls back
        /// to the authentication provider's own session id.
        /// </summary>
        public async Task<OperationResult<SessionResponse>> RefreshSession(RefreshSessionRequest refreshSessionRequest, TimeSpan? timeout = null)
        {
            var request = factory.RefreshSessionRequest(refreshSessionRequest);

            return await sender
                .SendAsync<SessionResponse>(
                    request,
                    RequestStrategy.Sequential1,
                    log,
                    timeout)
                .ConfigureAwait(false);
        }

        public Task<OperationResult<SessionStateWithRequisites>> GetSessionWithRequisitesAsync(string sessionId, TimeSpan? timeout = null)
        {
            if (!IsValidSessionId(sessionId))
            {
                return Task.FromResult(OperationResult<SessionStateWithRequisites>.CreateError(
                    OperationStatus.IncorrectArguments, (int) HttpStatusCode.BadRequest));
            }
            var request = factory.GetSessionWithRequisitesRequest(sessionId);

            return sender
                .SendAsync<SessionStateWithRequisites>(
                    request,
                    RequestStrategy.Forking3,
                    log,
                    timeout);
        }

        public async Task<OperationResult> PatchSessionRequisitesAsync(
            PatchSessionRequisitesRequest patchRequest, TimeSpan? timeout = null)
        {
            // The id is checked before Content, so a request that has a malformed Sid and null
            // Content gets the 400 result instead of the exception.
            if (!IsValidSessionId(patchRequest.Sid))
            {
                return OperationResult.CreateError(OperationStatus.IncorrectArguments,
                    (int) HttpStatusCode.BadRequest);
            }

            if (patchRequest.Content == null)
                throw new ArgumentException("patchRequest.Content");

            var request =
                factory.PatchSessionRequisitesRequest(patchRequest.Sid, patchRequest.Content);

            return await sender
                .SendAsync(request,  RequestStrategy.Forking2, log, timeout)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Null or empty throws ArgumentException instead of returning false, so every caller that
        /// runs this check throws on such input rather than returning the IncorrectArguments
        /// result.
        /// </summary>
        private bool IsValidSessionId(string sessionId)
        {
            if (string.IsNullOrEmpty(sessionId))
                throw new ArgumentException(nameof(sessionId));

            // The cheap length check runs first, so the regex only runs on 64-character strings. A
            // 63-character hex string fails, and so does a 64-character string containing 'g'.
            return sessionId.Length == 64 && sessionIdRegex.IsMatch(sessionId);
        }
    }
}
