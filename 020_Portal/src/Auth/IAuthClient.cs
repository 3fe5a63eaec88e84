/*
 * Declares the authentication client's asynchronous operations: registration, sign-in by password,
 * certificate, phone, email, IP, truster, JWT, TOTP, passkey and API key, plus session, password,
 * second-factor, delegated, push, auth-code and bypass calls. Every method returns a Task and
 * takes an optional timeout whose default is null. Most results come wrapped in OperationResult,
 * but four certificate and TOTP calls return their own result types. Sign-in calls sit next to
 * Approve calls with matching request types.
 */
using Portal.DataModel;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Portal.Common;
using Portal.DataModel.Auth;
using Portal.DataModel.Auth.Requests;
using Portal.DataModel.Auth.Responses;
using Portal.ClientEx.Auth.Results;

namespace Portal.Auth
{
    public interface IAuthClient
    {
        #region User\Register

        Task<OperationResult> UserRegisterAsync(UserRegisterRequest userRegisterRequest, TimeSpan? timeout = default);

        Task<OperationResult> UserRegisterByPhoneAsync(UserRegisterByPhoneRequest userRegisterByPhoneRequest, TimeSpan? timeout = default);

        /// <summary>
        /// Takes the same ApprovePhoneRequest as ApprovePhoneAsync and ApprovePhoneAsync2, so one
        /// request type serves both the registration and the sign-in approval by phone.
        /// </summary>
        Task<OperationResult<SessionResponse>> ApproveRegisterByPhoneAsync(ApprovePhoneRequest approvePhoneRequest, TimeSpan? timeout = default);

        /// <summary>
        /// The plain version yields a string and the 2-suffixed one a SessionResponse for the same
        /// ApproveEmailRequest. This pairing repeats for password, certificate, phone, IP, email
        /// and truster calls below.
        /// </summary>
        Task<OperationResult<string>> ApproveUserRegisterAsync(ApproveEmailRequest approveEmailRequest, TimeSpan? timeout = default);

        Task<OperationResult<SessionResponse>> ApproveUserRegisterAsync2(ApproveEmailRequest approveEmailRequest, TimeSpan? timeout = default);

        /// <summary>
        /// The only call in this region with a session id, which is optional and sits before the
        /// timeout, so a timeout must be passed by name or after sessionId.
        /// </summary>
        Task<OperationResult> UserRegisterTrustedAsync(UserRegisterTrustedRequest userRegisterTrustedRequest, string sessionId = null, TimeSpan? timeout = default);

        #endregion

        #region External Service Ids

        Task<OperationResult> RegisterExternalServiceIdAsync(RegisterExternalServiceIdRequest registerRequest, TimeSpan? timeout = default);

        #endregion
        
        #region PassStrength

        /// <summary>
        /// Both take the raw password string. The first yields only a PasswordStrengthLevel, while
        /// the 2-suffixed one yields a GetPassStrengthResponse.
        /// </summary>
        Task<OperationResult<PasswordStrengthLevel>> GetPassStrengthAsync(string password, TimeSpan? timeout = default);

        Task<OperationResult<GetPassStrengthResponse>> GetPassStrengthAsync2(string password, TimeSpan? timeout = default);

        #endregion

        /// <summary>
        /// Request and response types are written with full namespaces, Portal.DataModel.Auth and
        /// its Responses namespace, even though both namespaces are imported above.
        /// </summary>
        Task<OperationResult<Portal.DataModel.Auth.Responses.GetPassLeakedLevelResponse>> GetPassLeakedLevel(Portal.DataModel.Auth.GetPassLeakedLevelRequest getPassLeakedLevelRequest, TimeSpan? timeout = default);

        #region User\Authentication by pass

        Task<OperationResult<string>> AuthByPassAsync(AuthByPassRequest authByPassRequest, TimeSpan? timeout = default);
        Task<OperationResult<SessionResponse>> AuthByPassAsync2(AuthByPassRequest authByPassRequest, TimeSpan? timeout = default);

        #endregion

        #region User\Authentication by cert

        /// <summary>
        /// Calls compile with an obsolete warning. The attribute message directs callers to
        /// AuthByCertAsync2 and says the byte array is in AuthByCertResponse.EncryptedKey.
        /// </summary>
        [Obsolete("Use AuthByCertAsync2. byte[] is in AuthByCertResponse.EncryptedKey property")]
        Task<OperationResult<byte[]>> AuthByCertAsync(AuthByCertRequest authByCertRequest, TimeSpan? timeout = default);
        /// <summary>
        /// Returns AuthByCertResult directly rather than inside OperationResult.
        /// RegisterByCertAsync2, AuthByUntrustedCertAsync2 and AuthByTotp do the same with their
        /// own result types.
        /// </summary>
        Task<AuthByCertResult> AuthByCertAsync2(AuthByCertRequest authByCertRequest, TimeSpan? timeout = default);

        Task<OperationResult<RegisterByCertResponse>> RegisterByCertAsync(RegisterByCertRequest registerByCertRequest, TimeSpan? timeout = default);

        Task<RegisterByCertResult> RegisterByCertAsync2(RegisterByCertRequest registerByCertRequest, TimeSpan? timeout = default);

        /// <summary>
        /// Takes AuthByUntrustedCertRequest, but the parameter keeps the name authByCertRequest,
        /// which matters to callers passing it by name.
        /// </summary>
        Task<OperationResult<AuthByCertResponse>> AuthByUntrustedCertAsync(AuthByUntrustedCertRequest authByCertRequest, TimeSpan? timeout = default);
        
        Task<AuthByCertResult> AuthByUntrustedCertAsync2(AuthByUntrustedCertRequest authByCertRequest, TimeSpan? timeout = default);

        Task<OperationResult<string>> ApproveCertAsync(ApproveCertRequest approveCertRequest, TimeSpan? timeout = default);
        Task<OperationResult<SessionResponse>> ApproveCertAsync2(ApproveCertRequest approveCertRequest, TimeSpan? timeout = default);

        /// <summary>
        /// The request type is qualified with Portal.DataModel.Auth, so the parameter binds to that
        /// namespace's type.
        /// </summary>
        Task<OperationResult<GetTokenByCertResponse>> GetTokenByCertAsync(Portal.DataModel.Auth.GetTokenByCertRequest getTokenByCertRequest, TimeSpan? timeout = default);

        #endregion

        #region User\Authentication by phone

        /// <summary>
        /// Returns no payload. The approve calls further down are the ones that yield a string or a
        /// SessionResponse.
        /// </summary>
        Task<OperationResult> AuthByPhoneAsync(AuthByPhoneRequest authByPhoneRequest, TimeSpan? timeout = default);

        Task<OperationResult<string>> ApprovePhoneAsync(ApprovePhoneRequest approvePhoneRequest, TimeSpan? timeout = default);

        /// <summary>
        /// The unconfirmed-phone pair has its own request types and only a SessionResponse
        /// approval, with no string-returning twin.
        /// </summary>
        Task<OperationResult> AuthByUnconfirmedPhoneAsync(
            AuthByUnconfirmedPhoneRequest request,
            TimeSpan? timeout = default);

        Task<OperationResult<SessionResponse>> ApproveUnconfirmedPhoneAsync(
            ApproveUnconfirmedPhoneRequest request,
            TimeSpan? timeout = default);

        Task<OperationResult<SessionResponse>> ApprovePhoneAsync2(
            ApprovePhoneRequest approvePhoneRequest,
            TimeSpan? timeout = default);
        #endregion

        #region User\Authentication by Ip

        /// <summary>
        /// The older form takes the session id and IP address as plain strings, while
        /// AuthByIpAsync2 takes an AuthByIpRequest instead.
        /// </summary>
        Task<OperationResult<string>> AuthByIpAsync(string sessionId, string ipAddress, TimeSpan? timeout = default);

        Task<OperationResult<SessionResponse>> AuthByIpAsync2(AuthByIpRequest authByIpRequest, TimeSpan? timeout = default);
        #endregion

        #region User\Authentication by email

        Task<OperationResult> AuthByEmailAsync(AuthByEmailRequest authByEmailRequest, TimeSpan? timeout = default);
        
        /// <summary>
        /// Named without the Async suffix, unlike its neighbours, though it still returns a Task.
        /// The same holds for ApproveUnconfirmedEmail.
        /// </summary>
        Task<OperationResult> AuthByUnconfirmedEmail(
            AuthByUnconfirmedEmailRequest request,
            TimeSpan? timeout = default);

        Task<OperationResult<string>> ApproveEmailAsync(ApproveEmailRequest approveEmailRequest, TimeSpan? timeout = default);

        Task<OperationResult<SessionResponse>> ApproveUnconfirmedEmail(
            ApproveUnconfirmedEmailRequest request,
            TimeSpan? timeout = default);

        Task<OperationResult<SessionResponse>> ApproveEmailAsync2(
            ApproveEmailRequest approveEmailRequest,
            TimeSpan? timeout = default);

        #endregion

        #region trusteraction

        Task<OperationResult<string>> AuthByTrusterAsync(
            AuthByTrusterRequest authByTrusterRequest,
            TimeSpan? timeout = default);

        /// <summary>
        /// A call with a bare null as the second argument binds to the overload above, because C#
        /// prefers the candidate whose parameters all receive arguments. To reach this overload
        /// with a null session id, pass sessionId by name.
        /// </summary>
        Task<OperationResult<string>> AuthByTrusterAsync(
            AuthByTrusterRequest authByTrusterRequest,
            string sessionId,
            TimeSpan? timeout = default);

        Task<OperationResult<string>> ApproveTrusterAsync(
            ApproveTrusterRequest approveTrusterRequest,
            TimeSpan? timeout = default);

        Task<OperationResult<SessionResponse>> ApproveTrusterAsync2(
            ApproveTrusterRequest approveTrusterRequest,
            TimeSpan? timeout = default);

        #endregion

        #region Trusted authentication

        /// <summary>
        /// Takes the token as a raw string and returns a SessionResponse, with no approve
        /// counterpart declared.
        /// </summary>
        Task<OperationResult<SessionResponse>> AuthByTrustedJwt(
            string token, 
            TimeSpan? timeout = default);

        #endregion

        #region session
        
        /// <summary>
        /// Get info about session
        /// </summary>
        /// <exception cref="AggregateException"></exception>
        /// <returns>class with session info</returns>
        Task<OperationResult<SessionState>> GetSessionStateAsync(string sessionId, TimeSpan? timeout = default);
        /// <summary>
        /// Get info about session
        /// </summary>
        /// <exception cref="AggregateException"></exception>
        /// <returns>class with session info</returns>
        Task<OperationResult<SessionStateWithRequisites>> GetExtendedSessionStateAsync(string sessionId, TimeSpan? timeout = default);
        
        /// <summary>
        /// Sets session requisites (currently - only contract properties)
        /// </summary>
        /// <exception cref="AggregateException"></exception>
        /// <returns>200 OK</returns>
        Task<OperationResult> PatchSessionRequisitesAsync(
            PatchSessionRequisitesRequest request, 
            TimeSpan? timeout = default);
        
        /// <summary>
        /// Get count of sessions without session that was made the request
        /// </summary>
        /// <exception cref="AggregateException"></exception>
        /// <returns>number of sessions</returns>
        Task<OperationResult<int>> GetSessionsCountAsync(string sessionId, TimeSpan? timeout = default);

        /// <summary>
        /// Get count sessions except current session and excluding type sessions
        /// </summary>
        /// <param name="excludeTypes">session types that need to exclude from result count</param>
        /// <returns>number of sessions</returns>
        Task<OperationResult<int>> GetSessionsCountAsync(string sessionsId, IList<string> excludeTypes, 
            TimeSpan? timeout = default);

        /// <summary>
        /// Delete session by id
        /// </summary>
        /// <exception cref="AggregateException"></exception>
        /// <returns>200 OK</returns>
        Task<OperationResult> DeleteSessionAsync(string sessionId, TimeSpan? timeout = default);

        /// <summary>
        /// Delete all sessions except current session
        /// </summary>
        /// <param name="exceptMe">если exceptMe = false - то удаляются все сессии.</param>
        /// <exception cref="AggregateException"></exception>
        /// <returns>200 OK</returns>
        Task<OperationResult> DeleteAllSessionsAsync(string sessionId, bool exceptMe, TimeSpan? timeout = default);

        /// <summary>
        /// Delete all sessions except current session and excluding type sessions
        /// </summary>
        /// <param name="excludeTypes">session types that need to exclude from result count</param>
        Task<OperationResult> DeleteAllSessionsAsync(
            string sessionId, 
            bool exceptMe,
            IList<string> excludeTypes, 
            TimeSpan? timeout = default);

        /// <summary>
        /// Delete all sessions except current session
        /// </summary>
        /// <param name="timeout">Максимальное время ожидания</param>
        /// <param name="givenSid">метод удаления всех сессий юзера, где можно явно указать, что нужно оставить одну сессию givenSid</param>
        /// <exception cref="AggregateException"></exception>
        /// <returns>200 OK</returns>
        Task<OperationResult> DeleteAllSessionsAsync(Guid userId, TimeSpan? timeout = default, string givenSid = null);

        /// <summary>
        /// Parameter order differs from the preceding Guid overload: here excludeTypes comes second
        /// and timeout last, while the other has timeout second and givenSid third. Positional
        /// arguments must follow each overload's own order, and named arguments avoid mixing them
        /// up.
        /// </summary>
        Task<OperationResult> DeleteAllSessionsAsync(
            Guid userId,
            IList<string> excludeTypes,
            string givenSid = null, 
            TimeSpan? timeout = default);

        /// <summary>
        /// Delete all sessions for particular user with fine grained deleting settings
        /// </summary>
        /// <exception cref="AggregateException"></exception>
        Task<OperationResult> DeleteAllSessionsAsync(DataModel.Auth.DeleteAllSessionsRequest deleteAllSessionsRequest,
            TimeSpan? timeout = default);

        /// <summary>
        /// Takes one batch request instead of a single session id and, like the other deletions,
        /// yields no payload.
        /// </summary>
        Task<OperationResult> BatchDeleteSessionsAsync(BatchDeleteSessionsRequest batchDeleteSessionsRequest,
            TimeSpan? timeout = default);

        /// <summary>
        /// Refresh a session
        /// </summary>
        Task<OperationResult<SessionResponse>> RefreshSession(
            RefreshSessionRequest refreshSessionRequest, 
            TimeSpan? timeout = default);

        #endregion

        #region Password

        /// <summary>
        /// Set password
        /// </summary>
        /// <param name="sessionId">SessionState that made the request will not be deleted</param>
        /// <param name="oldPassword">Old password. Only can be null if session contain user is trusted</param>
        /// <returns>200 OK</returns>
        Task<OperationResult> SetPassword(
            Guid userId,
            string password,
            string sessionId = null,
            string oldPassword = null,
            TimeSpan? timeout = default);


        /// <summary>
        /// Counterpart of SetPassword with the same userId and optional sessionId but no password
        /// arguments. A timeout must follow sessionId or be passed by name.
        /// </summary>
        Task<OperationResult> DeletePassword(
            Guid userId,
            string sessionId = null,
            TimeSpan? timeout = default);

        #endregion

        #region StageAuthentication
        /// <summary>
        /// Needs both a session id and an IP address string, whereas GetSessionStateAsync takes the
        /// session id alone.
        /// </summary>
        Task<OperationResult<SessionState>> GetSecondFactorSessionState(string sessionId, string ipAddress, TimeSpan? timeout = default);

        /// <summary>
        /// Check and approve form a pair of payload-free calls with separate request types.
        /// </summary>
        Task<OperationResult> PhoneCheckAsync(PhoneCheckRequest request, TimeSpan? timeout = default);

        Task<OperationResult> PhoneApproveAsync(PhoneApproveRequest request, TimeSpan? timeout = default);
        #endregion

        #region Delegated Auth

        /// <summary>
        /// The string overload takes only a login, while the one below takes an
        /// AuthDelegatedRequest. Both return DelegatedAuthResponse.
        /// </summary>
        Task<OperationResult<DelegatedAuthResponse>> AuthDelegated(string login, TimeSpan? timeout = default);

        Task<OperationResult<DelegatedAuthResponse>> AuthDelegated(AuthDelegatedRequest authRequest,
            TimeSpan? timeout = default);

        #endregion

        #region Delegated Register

        Task<OperationResult<DelegatedRegisterResponse>> RegisterDelegated(DelegatedRegisterRequest registerRequest,
            TimeSpan? timeout = default);

        #endregion

        #region Totp-Auth

        Task<AuthByTotpResult> AuthByTotp(AuthByTotpRequest request, TimeSpan? timeout = default);

        #endregion

        #region Passkeys
        
        /// <summary>
        /// Yields an AuthByPasskeyResponse, and ApprovePasskey, with its own request type, is the
        /// call that yields the SessionResponse.
        /// </summary>
        Task<OperationResult<AuthByPasskeyResponse>> AuthByPasskey(
            AuthByPasskeyRequest request, TimeSpan? timeout = default);

        Task<OperationResult<SessionResponse>> ApprovePasskey(
            ApprovePasskeyRequest request, TimeSpan? timeout = default);
        
        #endregion

        #region ApiKey

        /// <summary>
        /// Turns an AuthByApiKeyRequest into a SessionResponse in one call, with no approve
        /// counterpart declared.
        /// </summary>
        Task<OperationResult<SessionResponse>> AuthByApiKey(AuthByApiKeyRequest request, TimeSpan? timeout = default);

        #endregion

        #region PushProvider

        /// <summary>
        /// Get and Post push-message calls have separate request and response types, and neither
        /// uses the Async suffix.
        /// </summary>
        Task<OperationResult<GetPushMessageResponse>> GetPushMessage(GetPushMessageRequest request, TimeSpan? timeout = default);

        Task<OperationResult<PostPushMessageResponse>> PostPushMessage(PostPushMessageRequest request, TimeSpan? timeout = default);

        #endregion

        #region AuthCode

        /// <summary>
        /// CreateAuthCodeAsync returns a CreateAuthCodeResponse, while ResolveAuthCodeAsync takes
        /// its own ResolveAuthCodeRequest.
        /// </summary>
        Task<OperationResult<CreateAuthCodeResponse>> CreateAuthCodeAsync(
            CreateAuthCodeRequest request, TimeSpan? timeout = default);

        Task<OperationResult<ResolveAuthCodeResponse>> ResolveAuthCodeAsync(
            ResolveAuthCodeRequest request, TimeSpan? timeout = default);

        #endregion

        #region BypassSession

        /// <summary>
        /// Returns BypassFirstFactorResponse, a type distinct from SessionResponse.
        /// </summary>
        Task<OperationResult<BypassFirstFactorResponse>> BypassFirstFactorAsync(BypassFirstFactorRequest request,
            TimeSpan? timeout = default);

        #endregion
    }
}
