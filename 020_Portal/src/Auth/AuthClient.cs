/*
 * Turns typed authentication calls into cluster requests against the Auth service and returns the
 * outcomes as OperationResult values. Most methods follow one path: check the argument, have
 * AuthRequestFactory build the request, then hand it to the shared request sender with a retry
 * strategy, a log and an optional timeout. Pairs of methods expose the same call twice: the "2"
 * variant returns the full response, and the shorter name awaits it and keeps only one field,
 * usually the session id through GetSessionIdIfSuccessful. Session queries and deletions do no
 * request building here and are passed whole to a separate sessions client. The sender, factory,
 * log and sessions client are built once in the constructor and shared by every call.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Portal.ClientEx.Common.ClusterClient;
using Portal.Common;
using Portal.ClientEx.Common.PortalClient;
using Portal.DataModel.Auth;
using Portal.DataModel.Auth.Responses;
using Portal.Sessions;
using Vostok.Clusterclient.Core.Strategies;
using Vostok.Logging.Abstractions;
using AuthByCertResult = Portal.ClientEx.Auth.Results.AuthByCertResult;
using AuthByCertResultFactory = Portal.ClientEx.Auth.Results.AuthByCertResultFactory;
using AuthByCertResponseMapper = Portal.Requisites.AuthByCertResponseMapper;
using RegisterByCertResult = Portal.ClientEx.Auth.Results.RegisterByCertResult;
using RegisterByCertResultFactory = Portal.ClientEx.Auth.Results.RegisterByCertResultFactory;
using RegisterByCertResponseMapper = Portal.ClientEx.Auth.Mappers.RegisterByCertResponseMapper;
using SetPasswordResponseMapper = Portal.ClientEx.Auth.Mappers.SetPasswordResponseMapper;
using AuthByTotpResult = Portal.ClientEx.Auth.Results.AuthByTotpResult;
using AuthByTotpResultFactory = Portal.ClientEx.Auth.Results.AuthByTotpResultFactory;
using AuthByTotpResponseMapper = Portal.ClientEx.Auth.Mappers.AuthByTotpResponseMapper;

#pragma warning disable 1591

namespace Portal.Auth
{
    /// <summary>
    /// Implements IAuthClient. Instances can only be created inside the assembly, because the
    /// constructor is internal. Apart from its readonly fields the class holds no state, so
    /// concurrent calls share only the objects built in the constructor.
    /// </summary>
    public class AuthClient : IAuthClient
    {
        /// <summary>
        /// Takes two cluster client factories: one for the Auth endpoints used in this class and
        /// one that is handed on to the sessions client. Only settings is checked for null here;
        /// the two factories are passed on as given.
        /// </summary>
        internal AuthClient(ClientSettings settings, IClusterClientFactory authClusterClientFactory, IClusterClientFactory sessionsClusterClientFactory)
        {
            if (settings == null)
                throw new ArgumentNullException(nameof(settings));

            // The log must be assigned before the sender is created, because the sender receives
            // this same log instance.
            log = settings.VostokLog;
            // The request factory gets the auth provider from settings, so every request built
            // below goes through that provider.
            factory = new AuthRequestFactory(settings.AuthProvider);
            // Responses are handled by the handler for ServiceType.Auth. When
            // UnderlyingClientSettings is null, the null-conditional passes null as the cluster
            // client setup instead of throwing.
            sender = new ClusterClientRequestSender(
                authClusterClientFactory, 
                ServiceResponseHandlerFactory.HandlerFor(ServiceType.Auth), 
                settings.DefaultTimeout,
                log,
                settings.UnderlyingClientSettings?.ToClusterClientSetup());

            // The sessions client is given the same settings but its own cluster client factory,
            // so session calls can reach a different cluster from auth calls.
            sessionsClient = new SessionsClient(settings, sessionsClusterClientFactory);
        }

        /// <summary>
        /// A null request throws ArgumentNullException synchronously, before any task is created,
        /// because this method is not async.
        /// </summary>
        public Task<OperationResult> UserRegisterAsync(UserRegisterRequest userRegisterRequest, TimeSpan? timeout = null)
        {
            if (userRegisterRequest == null)
                throw new ArgumentNullException(nameof(userRegisterRequest));

            var request = factory.UserRegisterRequest(userRegisterRequest);
            return sender.SendAsync(request, RequestStrategy.Sequential2, log, timeout);
        }

        public Task<OperationResult> UserRegisterByPhoneAsync(UserRegisterByPhoneRequest userRegisterByPhoneRequest, TimeSpan? timeout = null)
        {
            if (userRegisterByPhoneRequest == null)
                throw new ArgumentNullException(nameof(userRegisterByPhoneRequest));

            var request = factory.UserRegisterByPhoneRequest(userRegisterByPhoneRequest);
            return sender.SendAsync(request, RequestStrategy.Sequential2, log, timeout);
        }
        
        /// <summary>
        /// Returns the SessionResponse itself; unlike the email approval, no wrapper here reduces
        /// it to a session id.
        /// </summary>
        public Task<OperationResult<SessionResponse>> ApproveRegisterByPhoneAsync(ApprovePhoneRequest approvePhoneRequest, TimeSpan? timeout = null)
        {
            if (approvePhoneRequest == null)
                throw new ArgumentNullException(nameof(approvePhoneRequest));
            
            var request = factory.UserRegisterByPhoneApproveRequest(approvePhoneRequest);
            return sender.SendAsync<SessionResponse>(request, RequestStrategy.Sequential2, log, timeout);
        }

        /// <summary>
        /// The null check lives in ApproveUserRegisterAsync2. Because this wrapper is async, an
        /// ArgumentNullException raised there ends up in the returned task rather than being thrown
        /// at the call site.
        /// </summary>
        public async Task<OperationResult<string>> ApproveUserRegisterAsync(ApproveEmailRequest approveEmailRequest, TimeSpan? timeout = null)
        {
            var result = await ApproveUserRegisterAsync2(approveEmailRequest, timeout).ConfigureAwait(false);
            return GetSessionIdIfSuccessful(result);
        }

        /// <summary>
        /// Builds the approve-registration request from the email approval data and sends it with
        /// the Sequential2 strategy. The full SessionResponse is kept for callers that need more
        /// than the sid.
        /// </summary>
        public Task<OperationResult<SessionResponse>> ApproveUserRegisterAsync2(ApproveEmailRequest approveEmailRequest, TimeSpan? timeout = null)
        {
            if (approveEmailRequest == null)
                throw new ArgumentNullException(nameof(approveEmailRequest));

            var request = factory.UserRegisterApproveRequest(approveEmailRequest);
            return sender.SendAsync<SessionResponse>(request, RequestStrategy.Sequential2, log, timeout);
        }

        /// <summary>
        /// sessionId is optional and is passed to the factory as given, including null.
        /// </summary>
        public Task<OperationResult> UserRegisterTrustedAsync(UserRegisterTrustedRequest userRegisterTrustedRequest, string sessionId = null, TimeSpan? timeout = null)
        {
            if (userRegisterTrustedRequest == null)
                throw new ArgumentNullException(nameof(userRegisterTrustedRequest));

            var request = factory.UserRegisterTrustedRequest(userRegisterTrustedRequest, sessionId);
            return sender.SendAsync(request, RequestStrategy.Sequential2, log, timeout);
        }

        /// <summary>
        /// Three checks run before any request is built: the request must not be null,
        /// ServiceUserId must be non-empty, and at least one of Phone or UserId must be present.
        /// </summary>
        public Task<OperationResult> RegisterExternalServiceIdAsync(RegisterExternalServiceIdRequest registerRequest, TimeSpan? timeout = null)
        {
            if (registerRequest == null)
                throw new ArgumentNullException(nameof(registerRequest));
            // The exception message is only the property name "ServiceUserId", not a sentence.
            if (string.IsNullOrEmpty(registerRequest.ServiceUserId))
                throw new ArgumentException(nameof(registerRequest.ServiceUserId));
            // Example: Phone "" with UserId null throws; Phone "" with any UserId value passes; a
            // non-empty Phone with UserId null also passes.
            if (string.IsNullOrEmpty(registerRequest.Phone) && !registerRequest.UserId.HasValue)
                throw new ArgumentException("Both Phone and UserId are null");

            var request = factory.RegisterExternalServiceIdRequest(registerRequest);
            return sender.SendAsync(request, RequestStrategy.Sequential2, log, timeout);
        }


        /// <summary>
        /// Reduces the strength response to a single enum value.
        /// </summary>
        public async Task<OperationResult<PasswordStrengthLevel>> GetPassStrengthAsync(string password, TimeSpan? timeout = null)
        {
            var result = await GetPassStrengthAsync2(password, timeout).ConfigureAwait(false);
            // On failure the level is PasswordStrengthLevel.Unknown instead of a default enum
            // value, so callers can tell "no answer" apart from a real rating.
            return result.IsSuccessful()
                ? new OperationResult<PasswordStrengthLevel>(result, result.Response.PasswordStrengthLevel)
                : new OperationResult<PasswordStrengthLevel>(result, PasswordStrengthLevel.Unknown);
        }

        /// <summary>
        /// Null and empty passwords both throw ArgumentException before any request is sent.
        /// Whitespace-only passwords are not rejected here.
        /// </summary>
        public Task<OperationResult<GetPassStrengthResponse>> GetPassStrengthAsync2(string password, TimeSpan? timeout = null)
        {
            if (string.IsNullOrEmpty(password))
                throw new ArgumentException(nameof(password));

            var request = factory.GetPassStrengthRequest(password);
            return sender.SendAsync<GetPassStrengthResponse>(request, RequestStrategy.Forking3, log, timeout);
        }
        
        /// <summary>
        /// Sends with Forking3 and returns the typed leaked-level response unchanged.
        /// </summary>
        public Task<OperationResult<GetPassLeakedLevelResponse>> GetPassLeakedLevel(GetPassLeakedLevelRequest getPassLeakedLevelRequest, TimeSpan? timeout = null)
        {
            if (getPassLeakedLevelRequest == null)
                throw new ArgumentNullException(nameof(getPassLeakedLevelRequest));

            var request = factory.GetPassLeakedLevelRequest(getPassLeakedLevelRequest);
            return sender.SendAsync<GetPassLeakedLevelResponse>(request, RequestStrategy.Forking3, log, timeout);
        }

        /// <summary>
        /// Keeps only the session id from AuthByPassAsync2. The result is null when the call
        /// failed.
        /// </summary>
        public async Task<OperationResult<string>> AuthByPassAsync(AuthByPassRequest authByPassRequest, TimeSpan? timeout = null)
        {
            var result = await AuthByPassAsync2(authByPassRequest, timeout).ConfigureAwait(false);
            return GetSessionIdIfSuccessful(result);
        }

        /// <summary>
        /// Unlike most "2" variants, this one is async itself, so even its ArgumentNullException is
        /// stored in the returned task instead of being thrown synchronously.
        /// </summary>
        public async Task<OperationResult<SessionResponse>> AuthByPassAsync2(AuthByPassRequest authByPassRequest, TimeSpan? timeout = null)
        {
            if (authByPassRequest == null)
                throw new ArgumentNullException(nameof(authByPassRequest));
            
            var request = factory.AuthByPassRequest(authByPassRequest);
            return await sender.SendAsync<SessionResponse>(request, RequestStrategy.Forking3, log, timeout).ConfigureAwait(false);
        }

        /// <summary>
        /// Keeps only the encrypted key from the certificate result and drops the rest of the
        /// response.
        /// </summary>
        public async Task<OperationResult<byte[]>> AuthByCertAsync(AuthByCertRequest authByCertRequest, TimeSpan? timeout = null)
        {
            var result = await AuthByCertAsync2(authByCertRequest, timeout).ConfigureAwait(false);
            // On failure the payload is an explicit null byte array. The cast picks the intended
            // constructor overload when the argument is null.
            return result.IsSuccessful() 
                ? new OperationResult<byte[]>(result, result.Response.EncryptedKey)
                : new OperationResult<byte[]>(result, (byte[])null);
        }

        /// <summary>
        /// Uses the sender overload that takes a result factory and a response mapper. It therefore
        /// returns an AuthByCertResult rather than a plain OperationResult&lt;T&gt;. The mapper
        /// type is aliased at the top to come from Portal.Requisites.
        /// </summary>
        public Task<AuthByCertResult> AuthByCertAsync2(AuthByCertRequest authByCertRequest, TimeSpan? timeout = null)
        {
            if (authByCertRequest == null)
                throw new ArgumentNullException(nameof(authByCertRequest));

            var apiRequest = factory.AuthByCertRequest(authByCertRequest);
            return sender.SendAsync(apiRequest, RequestStrategy.Forking3, AuthByCertResultFactory.Instance, AuthByCertResponseMapper.Instance, log, timeout);
        }

        /// <summary>
        /// Shares the request builder with RegisterByCertAsync2 but decodes the response with the
        /// generic path into an OperationResult&lt;RegisterByCertResponse&gt;.
        /// </summary>
        public Task<OperationResult<RegisterByCertResponse>> RegisterByCertAsync(RegisterByCertRequest registerByCertRequest, TimeSpan? timeout = null)
        {
            if (registerByCertRequest == null)
                throw new ArgumentNullException(nameof(registerByCertRequest));

            var apiRequest = factory.RegisterByCertRequest(registerByCertRequest);

            return sender.SendAsync<RegisterByCertResponse>(apiRequest, RequestStrategy.Sequential2, log, timeout);
        }

        /// <summary>
        /// Same request and Sequential2 strategy as RegisterByCertAsync. The response instead goes
        /// through RegisterByCertResultFactory and RegisterByCertResponseMapper, which produce a
        /// RegisterByCertResult.
        /// </summary>
        public Task<RegisterByCertResult> RegisterByCertAsync2(RegisterByCertRequest registerByCertRequest, TimeSpan? timeout = null)
        {
            if (registerByCertRequest == null)
                throw new ArgumentNullException(nameof(registerByCertRequest));

            var apiRequest = factory.RegisterByCertRequest(registerByCertRequest);

            return sender.SendAsync(apiRequest, RequestStrategy.Sequential2, RegisterByCertResultFactory.Instance, RegisterByCertResponseMapper.Instance, log, timeout);
        }

        /// <summary>
        /// Sends the untrusted-certificate request through the same certificate result factory and
        /// mapper as AuthByCertAsync2. It then rewraps the response as
        /// OperationResult&lt;AuthByCertResponse&gt;.
        /// </summary>
        public async Task<OperationResult<AuthByCertResponse>> AuthByUntrustedCertAsync(AuthByUntrustedCertRequest authByCertRequest, TimeSpan? timeout = null)
        {
            if (authByCertRequest == null)
                throw new ArgumentNullException(nameof(authByCertRequest));

            var apiRequest = factory.AuthByUntrustedCertRequest(authByCertRequest);

            // The request is awaited here rather than delegated to AuthByUntrustedCertAsync2, so
            // that the result can be converted before it is returned.
            var result = await sender.SendAsync(apiRequest, RequestStrategy.Forking3, AuthByCertResultFactory.Instance, AuthByCertResponseMapper.Instance, log, timeout).ConfigureAwait(false);
            return result.IsSuccessful() 
                ? new OperationResult<AuthByCertResponse>(result, result.Response)
                : new OperationResult<AuthByCertResponse>(result, (AuthByCertResponse)null);
        }

        /// <summary>
        /// Returns the AuthByCertResult unchanged, for callers that want the specialized result
        /// type.
        /// </summary>
        public Task<AuthByCertResult> AuthByUntrustedCertAsync2(AuthByUntrustedCertRequest authByCertRequest, TimeSpan? timeout = null)
        {
            if (authByCertRequest == null)
                throw new ArgumentNullException(nameof(authByCertRequest));

            var apiRequest = factory.AuthByUntrustedCertRequest(authByCertRequest);

            return sender.SendAsync(apiRequest, RequestStrategy.Forking3, AuthByCertResultFactory.Instance, AuthByCertResponseMapper.Instance, log, timeout);
        }
        

        /// <summary>
        /// Exposes only the sid from ApproveCertAsync2; the null check happens there.
        /// </summary>
        public async Task<OperationResult<string>> ApproveCertAsync(ApproveCertRequest approveCertRequest, TimeSpan? timeout = null)
        {
            var result = await ApproveCertAsync2(approveCertRequest, timeout).ConfigureAwait(false);
            return GetSessionIdIfSuccessful(result);
        }

        public Task<OperationResult<SessionResponse>> ApproveCertAsync2(ApproveCertRequest approveCertRequest, TimeSpan? timeout = null)
        {
            if (approveCertRequest == null)
                throw new ArgumentNullException(nameof(approveCertRequest));

            var request = factory.ApproveCertRequest(approveCertRequest);
            return sender.SendAsync<SessionResponse>(request, RequestStrategy.Sequential2, log, timeout);
        }

        /// <summary>
        /// This is the only call in the class sent with the Sequential1 strategy.
        /// </summary>
        public Task<OperationResult<GetTokenByCertResponse>> GetTokenByCertAsync(GetTokenByCertRequest getTokenByCertRequest, TimeSpan? timeout = null)
        {
            if (getTokenByCertRequest is null)
                throw new ArgumentNullException(nameof(getTokenByCertRequest));

            var request = factory.GetTokenByCertRequest(getTokenByCertRequest);
            return sender.SendAsync<GetTokenByCertResponse>(request, RequestStrategy.Sequential1, log, timeout);
        }

        /// <summary>
        /// Returns only success or failure, because no response body is decoded.
        /// </summary>
        public Task<OperationResult> AuthByPhoneAsync(AuthByPhoneRequest authByPhoneRequest, TimeSpan? timeout = null)
        {
            if (authByPhoneRequest == null)
                throw new ArgumentNullException(nameof(authByPhoneRequest));

            var request = factory.AuthByPhoneRequest(authByPhoneRequest);
            return sender.SendAsync(request, RequestStrategy.Sequential2, log, timeout);
        }
        
        public async Task<OperationResult<string>> ApprovePhoneAsync(ApprovePhoneRequest approvePhoneRequest, TimeSpan? timeout = null)
        {
            var result = await ApprovePhoneAsync2(approvePhoneRequest, timeout).ConfigureAwait(false);
            return GetSessionIdIfSuccessful(result);
        }

        /// <summary>
        /// Has no null check; the request goes straight to the AuthByPhoneRequest overload for
        /// unconfirmed phones.
        /// </summary>
        public Task<OperationResult> AuthByUnconfirmedPhoneAsync(AuthByUnconfirmedPhoneRequest request, TimeSpan? timeout = null)
        {
            var apiRequest = factory.AuthByPhoneRequest(request);
            // Uses Vostok's Strategy.SingleReplica, so the request goes to a single replica and is
            // not retried on another one.
            return sender.SendAsync(apiRequest, Strategy.SingleReplica, log, timeout);
        }

        /// <summary>
        /// Has no null check, and uses Forking3 where the confirmed-phone approval uses
        /// Sequential2.
        /// </summary>
        public Task<OperationResult<SessionResponse>> ApproveUnconfirmedPhoneAsync(ApproveUnconfirmedPhoneRequest request, TimeSpan? timeout = null)
        {
            var apiRequest = factory.ApprovePhoneRequest(request);
            return sender.SendAsync<SessionResponse>(apiRequest, RequestStrategy.Forking3, log, timeout);
        }

        /// <summary>
        /// Confirmed-phone approval. It returns the full SessionResponse, which ApprovePhoneAsync
        /// reduces to the sid.
        /// </summary>
        public Task<OperationResult<SessionResponse>> ApprovePhoneAsync2(ApprovePhoneRequest approvePhoneRequest, TimeSpan? timeout = null)
        {
            if (approvePhoneRequest == null)
                throw new ArgumentNullException(nameof(approvePhoneRequest));
            
            var request = factory.ApprovePhoneRequest(approvePhoneRequest);
            return sender.SendAsync<SessionResponse>(request, RequestStrategy.Sequential2, log, timeout);
        }

        /// <summary>
        /// Builds the request object from the two strings. RefreshToken is left unset, so the
        /// factory receives the property's default.
        /// </summary>
        public async Task<OperationResult<string>> AuthByIpAsync(string sessionId, string ipAddress, TimeSpan? timeout = null)
        {
            var request = new DataModel.Auth.Requests.AuthByIpRequest
            {
                SessionId = sessionId,
                IpAddress = ipAddress
            };

            var result = await AuthByIpAsync2(request, timeout).ConfigureAwait(false);
            
            return GetSessionIdIfSuccessful(result);
        }

        /// <summary>
        /// The request object is dereferenced without a null check. Both checks below test its
        /// fields.
        /// </summary>
        public Task<OperationResult<SessionResponse>> AuthByIpAsync2(
            DataModel.Auth.Requests.AuthByIpRequest authByIpRequest, TimeSpan? timeout = null)
        {
            // SessionId and IpAddress must both be non-empty. The ArgumentException messages are
            // the lowercase names "sessionId" and "ipAddress".
            if (string.IsNullOrEmpty(authByIpRequest.SessionId))
                throw new ArgumentException("sessionId");
            if (string.IsNullOrEmpty(authByIpRequest.IpAddress))
                throw new ArgumentException("ipAddress");

            // The factory takes the three fields separately rather than the request object, and
            // RefreshToken may be null.
            var request = factory.AuthByIpRequest(authByIpRequest.SessionId, authByIpRequest.RefreshToken, authByIpRequest.IpAddress);
            
            return sender.SendAsync<SessionResponse>(request, RequestStrategy.Forking3, log, timeout);
        }

        /// <summary>
        /// Confirmed and unconfirmed email logins share the factory method name and differ only in
        /// the request type passed.
        /// </summary>
        public Task<OperationResult> AuthByEmailAsync(AuthByEmailRequest authByEmailRequest, TimeSpan? timeout = null)
        {
            if (authByEmailRequest == null)
                throw new ArgumentNullException(nameof(authByEmailRequest));

            var apiRequest = factory.AuthByEmailRequest(authByEmailRequest);
            return sender.SendAsync(apiRequest, RequestStrategy.Sequential2, log, timeout);
        }
        
        /// <summary>
        /// Returns only success or failure; the follow-up approval is ApproveUnconfirmedEmail.
        /// </summary>
        public Task<OperationResult> AuthByUnconfirmedEmail(AuthByUnconfirmedEmailRequest request, TimeSpan? timeout = null)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            var apiRequest = factory.AuthByEmailRequest(request);
            return sender.SendAsync(apiRequest, RequestStrategy.Sequential2, log, timeout);
        }

        /// <summary>
        /// Exposes only the sid from ApproveEmailAsync2, or null on failure.
        /// </summary>
        public async Task<OperationResult<string>> ApproveEmailAsync(ApproveEmailRequest approveEmailRequest, TimeSpan? timeout = null)
        {
            var result = await ApproveEmailAsync2(approveEmailRequest, timeout).ConfigureAwait(false);
            return GetSessionIdIfSuccessful(result);
        }

        /// <summary>
        /// Approves an unconfirmed email and keeps the full SessionResponse. Its strategy,
        /// Sequential2, is the same as for the confirmed path.
        /// </summary>
        public Task<OperationResult<SessionResponse>> ApproveUnconfirmedEmail(ApproveUnconfirmedEmailRequest request, TimeSpan? timeout = null)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            var apiRequest = factory.ApproveEmailRequest(request);

            return sender.SendAsync<SessionResponse>(apiRequest, RequestStrategy.Sequential2, log, timeout);
        }

        public Task<OperationResult<SessionResponse>> ApproveEmailAsync2(ApproveEmailRequest approveEmailRequest, TimeSpan? timeout = null)
        {
            if (approveEmailRequest == null)
                throw new ArgumentNullException(nameof(approveEmailRequest));

            var request = factory.ApproveEmailRequest(approveEmailRequest);
            return sender.SendAsync<SessionResponse>(request, RequestStrategy.Sequential2, log, timeout);
        }

        /// <summary>
        /// Convenience overload that passes a null sessionId to the overload below.
        /// </summary>
        public Task<OperationResult<string>> AuthByTrusterAsync(AuthByTrusterRequest authByTrusterRequest, TimeSpan? timeout = null)
        {
            return AuthByTrusterAsync(authByTrusterRequest, null, timeout);
        }

        /// <summary>
        /// Decodes an AuthByTrusterResponse but returns only its Key field.
        /// </summary>
        public async Task<OperationResult<string>> AuthByTrusterAsync(AuthByTrusterRequest authByTrusterRequest, string sessionId, TimeSpan? timeout = null)
        {
            if (authByTrusterRequest == null)
                throw new ArgumentNullException(nameof(authByTrusterRequest));

            var request = factory.AuthByTrusterRequest(authByTrusterRequest, sessionId);
            var result  = await sender.SendAsync<AuthByTrusterResponse>(request, RequestStrategy.Sequential2, log, timeout).ConfigureAwait(false);
            
            // On success the Key becomes the payload; on failure the payload is a null string.
            return result.IsSuccessful() 
                ? new OperationResult<string>(result, result.Response.Key)
                : new OperationResult<string>(result, (string)null);
        }

        /// <summary>
        /// Rejects a null token. An empty string passes and is wrapped into the request as is.
        /// </summary>
        public Task<OperationResult<SessionResponse>> AuthByTrustedJwt(string token, TimeSpan? timeout = null)
        {
            if (token is null)
                throw new ArgumentNullException(nameof(token));

            // A new GUID string is generated for every call and passed to the factory, so no two
            // calls share that value.
            var request = factory.AuthByTrustedJwtRequest(new AuthByTrustedJwtRequest { Token = token }, Guid.NewGuid().ToString());
            return sender.SendAsync<SessionResponse>(request, RequestStrategy.Forking3, log, timeout);
        }

        /// <summary>
        /// Reduces the truster approval to its sid.
        /// </summary>
        public async Task<OperationResult<string>> ApproveTrusterAsync(ApproveTrusterRequest approveTrusterRequest, TimeSpan? timeout = null)
        {
            var result = await ApproveTrusterAsync2(approveTrusterRequest, timeout).ConfigureAwait(false);
            return GetSessionIdIfSuccessful(result);
        }

        public Task<OperationResult<SessionResponse>> ApproveTrusterAsync2(ApproveTrusterRequest approveTrusterRequest, TimeSpan? timeout = null)
        {
            if (approveTrusterRequest == null)
                throw new ArgumentNullException(nameof(approveTrusterRequest));
            
            var request = factory.ApproveTrusterRequest(approveTrusterRequest);
            return sender.SendAsync<SessionResponse>(request, RequestStrategy.Sequential2, log, timeout);
        }
        

        /// <summary>
        /// All session members from here on delegate unchanged to the sessions client built in the
        /// constructor.
        /// </summary>
        public Task<OperationResult<SessionState>> GetSessionStateAsync(string sessionId, TimeSpan? timeout = null)
            => sessionsClient.GetSessionStateAsync(sessionId, timeout);

        public Task<OperationResult<SessionStateWithRequisites>> GetExtendedSessionStateAsync(string sessionId, TimeSpan? timeout = null)
            => sessionsClient.GetSessionWithRequisitesAsync(sessionId, timeout);

        /// <summary>
        /// The sessionsClient method has further optional parameters. The named timeout argument
        /// puts timeout in its slot and leaves the others at their defaults.
        /// </summary>
        public Task<OperationResult<int>> GetSessionsCountAsync(string sessionId, TimeSpan? timeout = null)
            => sessionsClient.GetSessionsCountAsync(sessionId, timeout: timeout);

        public Task<OperationResult<int>> GetSessionsCountAsync(string sessionsId, IList<string> excludeTypes, TimeSpan? timeout = null) 
            => sessionsClient.GetSessionsCountAsync(sessionsId, excludeTypes, timeout);

        public Task<OperationResult> PatchSessionRequisitesAsync(PatchSessionRequisitesRequest request, TimeSpan? timeout = null)
            => sessionsClient.PatchSessionRequisitesAsync(request, timeout);

        public Task<OperationResult> DeleteSessionAsync(string sessionId, TimeSpan? timeout = null)
            => sessionsClient.DeleteSessionAsync(sessionId, timeout);

        /// <summary>
        /// Passes null for excludeTypes, so no session type is excluded at this level.
        /// </summary>
        public Task<OperationResult> DeleteAllSessionsAsync(string sessionId, bool exceptMe, TimeSpan? timeout = null)
            => sessionsClient.DeleteAllSessionsAsync(sessionId, exceptMe, null, timeout);

        public Task<OperationResult> DeleteAllSessionsAsync(string sessionId, bool exceptMe, IList<string> excludeTypes, TimeSpan? timeout = null)
            => sessionsClient.DeleteAllSessionsAsync(sessionId, exceptMe, excludeTypes, timeout);

        /// <summary>
        /// Here timeout comes before givenSid, while the sessions client takes givenSid before
        /// excludeTypes and timeout. The arguments are reordered to match, with null excludeTypes.
        /// </summary>
        public Task<OperationResult> DeleteAllSessionsAsync(Guid userId, TimeSpan? timeout = null, string givenSid = null)
            => sessionsClient.DeleteAllSessionsAsync(userId, givenSid, null, timeout);

        /// <summary>
        /// Same target as the previous overload, but with a caller-supplied excludeTypes list and
        /// timeout placed last.
        /// </summary>
        public Task<OperationResult> DeleteAllSessionsAsync(Guid userId, IList<string> excludeTypes, string givenSid = null, TimeSpan? timeout = null)
            => sessionsClient.DeleteAllSessionsAsync(userId, givenSid, excludeTypes, timeout);

        public Task<OperationResult> DeleteAllSessionsAsync(DeleteAllSessionsRequest deleteAllSessionsRequest,
            TimeSpan? timeout = null) 
            => sessionsClient.DeleteAllSessionsAsync(deleteAllSessionsRequest, timeout);

        public Task<OperationResult> BatchDeleteSessionsAsync(DataModel.Auth.Requests.BatchDeleteSessionsRequest batchDeleteSessionsRequest,
            TimeSpan? timeout = null) 
            => sessionsClient.BatchDeleteSessionsAsync(batchDeleteSessionsRequest, timeout);
        
        /// <summary>
        /// Returns the SessionResponse produced by the sessions client for the refresh.
        /// </summary>
        public Task<OperationResult<SessionResponse>> RefreshSession(RefreshSessionRequest refreshSessionRequest, TimeSpan? timeout = null)
            => sessionsClient.RefreshSession(refreshSessionRequest, timeout);

        /// <summary>
        /// Null and empty new passwords throw. oldPassword and sessionId are optional and may stay
        /// null.
        /// </summary>
        public Task<OperationResult> SetPassword(Guid userId, string password, string sessionId = null, string oldPassword = null, TimeSpan? timeout = null)
        {
            if (string.IsNullOrEmpty(password))
                throw new ArgumentException(nameof(password));

            // The body carries both passwords. The user id and session id go to the factory
            // separately.
            var requestBody = new SetPasswordRequest
            {
                Password = password,
                OldPassword = oldPassword
            };
            var request = factory.SetPasswordRequest(userId, sessionId, requestBody);

            // Decodes with OperationResultFactory and SetPasswordResponseMapper instead of the
            // default handling. The strategy is Forking2, unlike DeletePassword's Forking3.
            return sender.SendAsync(request, RequestStrategy.Forking2, OperationResultFactory.Instance, SetPasswordResponseMapper.Instance, log, timeout);
        }

        /// <summary>
        /// Has no argument checks; userId and the optional sessionId go straight to the factory.
        /// </summary>
        public Task<OperationResult> DeletePassword(Guid userId, string sessionId = null, TimeSpan? timeout = null)
        {
            var request = factory.DeletePasswordRequest(userId, sessionId);
            return sender.SendAsync(request, RequestStrategy.Forking3, log, timeout);
        }

        public Task<OperationResult<SessionState>> GetSecondFactorSessionState(string sessionId, string ipAddress, TimeSpan? timeout = null)
            => sessionsClient.GetSecondFactorSessionState(sessionId, ipAddress, timeout);

        /// <summary>
        /// Login-only overload that wraps the string into an AuthDelegatedRequest.
        /// </summary>
        public Task<OperationResult<DelegatedAuthResponse>> AuthDelegated(string login, TimeSpan? timeout = null)
        {
            // IsNullOrWhiteSpace rejects "" and also "   ". The message is the name "login".
            if (string.IsNullOrWhiteSpace(login))
                throw new ArgumentException(nameof(login));

            var request = factory.AuthDelegatedRequest(new DataModel.Auth.Requests.AuthDelegatedRequest {Login = login});
            return sender.SendAsync<DelegatedAuthResponse>(request, RequestStrategy.Forking3, log, timeout);
        }
        
        /// <summary>
        /// request is dereferenced directly. A phone that is null, empty or whitespace-only throws
        /// ArgumentException naming "request".
        /// </summary>
        public Task<OperationResult> PhoneCheckAsync(PhoneCheckRequest request, TimeSpan? timeout = null)
        {
            if (string.IsNullOrWhiteSpace(request.Phone))
                throw new ArgumentException($"{nameof(PhoneCheckRequest)}.{nameof(request.Phone)} should contain phone number", nameof(request));
            
            var apiRequest = factory.PhoneCheckRequest(request);
            return sender.SendAsync(apiRequest, RequestStrategy.Forking3, log, timeout);
        }
        
        /// <summary>
        /// Both Phone and Code must contain non-whitespace text before anything is sent.
        /// </summary>
        public Task<OperationResult> PhoneApproveAsync(PhoneApproveRequest request, TimeSpan? timeout = null)
        {
            if (string.IsNullOrWhiteSpace(request.Phone))
                throw new ArgumentException($"{nameof(PhoneCheckRequest)}.{nameof(request.Phone)} should contain phone number", nameof(request));
            
            // Example: Phone "123" with Code " " fails here, after the phone check has already
            // passed.
            if (string.IsNullOrWhiteSpace(request.Code))
                throw new ArgumentException($"{nameof(PhoneCheckRequest)}.{nameof(request.Code)} should contain code from sms", nameof(request));
            
            var apiRequest = factory.PhoneApproveRequest(request);
            return sender.SendAsync(apiRequest, RequestStrategy.Sequential2, log, timeout);
        }

        /// <summary>
        /// Request-object overload of AuthDelegated with no validation. The caller's object goes
        /// directly to the factory.
        /// </summary>
        public Task<OperationResult<DelegatedAuthResponse>> AuthDelegated(DataModel.Auth.Requests.AuthDelegatedRequest authRequest, TimeSpan? timeout = null)
        {
            var request = factory.AuthDelegatedRequest(authRequest);
            return sender.SendAsync<DelegatedAuthResponse>(request, RequestStrategy.Forking3, log, timeout);
        }

        /// <summary>
        /// Sends the delegated registration with Sequential2 and decodes a
        /// DelegatedRegisterResponse.
        /// </summary>
        public Task<OperationResult<DelegatedRegisterResponse>> RegisterDelegated(DataModel.Auth.Requests.DelegatedRegisterRequest registerRequest, TimeSpan? timeout = null)
        {
            var request = factory.RegisterDelegatedRequest(registerRequest);
            return sender.SendAsync<DelegatedRegisterResponse>(request, RequestStrategy.Sequential2, log, timeout);
        }

        /// <summary>
        /// Uses the TOTP result factory and mapper with Forking2, and returns an AuthByTotpResult
        /// rather than OperationResult&lt;T&gt;.
        /// </summary>
        public Task<AuthByTotpResult> AuthByTotp(AuthByTotpRequest request, TimeSpan? timeout = null)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));
            
            var apiRequest = factory.AuthByTotpRequest(request);
            return sender.SendAsync(apiRequest, RequestStrategy.Forking2, AuthByTotpResultFactory.Instance, AuthByTotpResponseMapper.Instance, log, timeout);
        }

        /// <summary>
        /// No null check; the request goes directly to the factory.
        /// </summary>
        public Task<OperationResult<DataModel.Auth.Responses.AuthByPasskeyResponse>> AuthByPasskey(AuthByPasskeyRequest request, TimeSpan? timeout = null)
        {
            var apiRequest = factory.AuthByPasskeyRequest(request);

            
            // Like ApprovePasskey, this is sent with Strategy.SingleReplica, so only one replica
            // receives it.
            return sender.SendAsync<DataModel.Auth.Responses.AuthByPasskeyResponse>(apiRequest, Strategy.SingleReplica, log, timeout);
        }

        /// <summary>
        /// Finishes the passkey flow and returns a SessionResponse, still on a single replica.
        /// </summary>
        public Task<OperationResult<SessionResponse>> ApprovePasskey(ApprovePasskeyRequest request, TimeSpan? timeout = null)
        {
            var apiRequest = factory.ApprovePasskeyRequest(request);

            return sender.SendAsync<SessionResponse>(apiRequest, Strategy.SingleReplica, log, timeout);
        }

        /// <summary>
        /// The request type is qualified as DataModel.Auth.AuthByApiKeyRequest to select that type
        /// explicitly.
        /// </summary>
        public Task<OperationResult<SessionResponse>> AuthByApiKey(DataModel.Auth.AuthByApiKeyRequest request, TimeSpan? timeout = null)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            var apiRequest = factory.AuthByApiKeyRequest(request);

            return sender.SendAsync<SessionResponse>(apiRequest, RequestStrategy.Forking3, log, timeout);
        }

        /// <summary>
        /// Fetches with Forking3, while PostPushMessage posts with Sequential2.
        /// </summary>
        public Task<OperationResult<GetPushMessageResponse>> GetPushMessage(GetPushMessageRequest request, TimeSpan? timeout = null)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            var apiRequest = factory.GetPushMessageRequest(request);
            return sender.SendAsync<GetPushMessageResponse>(apiRequest, RequestStrategy.Forking3, log, timeout);
        }

        /// <summary>
        /// Rejects a null request, then sends with Sequential2.
        /// </summary>
        public Task<OperationResult<PostPushMessageResponse>> PostPushMessage(PostPushMessageRequest request, TimeSpan? timeout = null)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            var apiRequest = factory.PostPushMessageRequest(request);
            return sender.SendAsync<PostPushMessageResponse>(apiRequest, RequestStrategy.Sequential2, log, timeout);
        }

        /// <summary>
        /// Creates an auth code with Sequential2. ResolveAuthCodeAsync below resolves one.
        /// </summary>
        public Task<OperationResult<CreateAuthCodeResponse>> CreateAuthCodeAsync(CreateAuthCodeRequest request, TimeSpan? timeout = null)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            var apiRequest = factory.CreateAuthCodeRequest(request);
            
            return sender.SendAsync<CreateAuthCodeResponse>(apiRequest, RequestStrategy.Sequential2, log, timeout);
        }

        /// <summary>
        /// Rejects a null request before building the resolve call.
        /// </summary>
        public Task<OperationResult<ResolveAuthCodeResponse>> ResolveAuthCodeAsync(ResolveAuthCodeRequest request, TimeSpan? timeout = null)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));  
            
            // As in AuthByTrustedJwt, a fresh GUID string is passed to the factory on every call.
            var apiRequest = factory.ResolveAuthCodeRequest(request, Guid.NewGuid().ToString());
            
            return sender.SendAsync<ResolveAuthCodeResponse>(apiRequest, RequestStrategy.Forking2, log, timeout);
        }

        /// <summary>
        /// Rejects a null request, then sends it with Sequential2 and decodes a
        /// BypassFirstFactorResponse.
        /// </summary>
        public Task<OperationResult<BypassFirstFactorResponse>> BypassFirstFactorAsync(BypassFirstFactorRequest request, TimeSpan? timeout = null)
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));
            
            var apiRequest = factory.BypassFirstFactorRequest(request);
            
            return sender.SendAsync<BypassFirstFactorResponse>(apiRequest, RequestStrategy.Sequential2, log, timeout);
        }

        /// <summary>
        /// The log set from settings.VostokLog. It is passed to every SendAsync call and to the
        /// sender itself.
        /// </summary>
        private readonly ILog log;
        
        /// <summary>
        /// One sender, bound to the Auth cluster and its response handler, is used by every
        /// non-session call.
        /// </summary>
        private readonly IClusterClientRequestSender sender;
        private readonly AuthRequestFactory factory;

        /// <summary>
        /// Receives every session-related call. It is built with the sessions cluster client
        /// factory, not the auth one.
        /// </summary>
        private readonly ISessionsClient sessionsClient;

        /// <summary>
        /// Reduces a SessionResponse result to its Sid. Response is read only after IsSuccessful()
        /// returns true; on failure the payload is a null string built from the original result.
        /// </summary>
        private static OperationResult<string> GetSessionIdIfSuccessful(OperationResult<SessionResponse> result) =>
            result.IsSuccessful()
                ? new OperationResult<string>(result, result.Response.Sid)
                : new OperationResult<string>(result, (string) null);
    }
}
