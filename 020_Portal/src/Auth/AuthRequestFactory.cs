/*
 * Builds the outgoing HTTP requests for an authentication service, one method per endpoint, and
 * does not send them. Each method asks a builder factory, created once from the given
 * authentication provider, for a builder by HTTP method and path. It then copies fields of its
 * input object into query parameters, headers and a body, and returns the built Request. Every
 * path starts with AuthPrefix followed by "v5.20/", so both segments must change together if the
 * route moves. Apart from that factory and a static serializer the class keeps no state, so its
 * methods can be called in any order.
 */
using System;
using Portal.ClientEx.Common.ClusterClient;
using Portal.Common;
using Portal.DataModel.Auth;
using Vostok.Clusterclient.Core.Model;
using static Vostok.Clusterclient.Core.Model.HeaderNames;
using DataModelAuth = Portal.DataModel.Auth;
using ArgumentOutOfRangeException = System.ArgumentOutOfRangeException;
using GetPassLeakedLevelRequest = Portal.DataModel.Auth.GetPassLeakedLevelRequest;

namespace Portal.Auth
{
    /// <summary>
    /// Internal, so only code in the same assembly builds these requests; the returned Request
    /// still has to be sent by the caller.
    /// </summary>
    internal class AuthRequestFactory
    {
        /// <summary>
        /// Prepended to every path below, so together with the "v5.20/" segment a URL reads like
        /// "auth/v5.20/user-register".
        /// </summary>
        private const string AuthPrefix = "auth/";
        private readonly RequestBuilderFactory builderFactory;
        /// <summary>
        /// Static, so one serializer instance is shared by all factories; the four unconfirmed
        /// phone and email methods use it to turn the whole request object into the body.
        /// </summary>
        private static readonly ISerializer jsonSerializer = new JsonSerializer(false, false);

        /// <summary>
        /// The provider is handed to the builder factory once, and every method below builds
        /// through that factory, so they all share it.
        /// </summary>
        public AuthRequestFactory(IAuthenticationProvider authProvider)
        {
            builderFactory = new RequestBuilderFactory(authProvider);
        }

        /// <summary>
        /// Takes the session id from the request itself, sends the client address as X-Real-IP and
        /// the request's own ToJson output as the body.
        /// </summary>
        public Request UserRegisterRequest(UserRegisterRequest request)
        {
            return builderFactory
                .CreateRequestBuilderWithSessionId(HttpMethods.Post, AuthPrefix + "v5.20/user-register", request.Sid)
                .SetHeaderIfNotNullOrEmpty("X-Real-IP", request.IpAddress)
                .AppendHeader(ContentType, ContentTypeNames.Json)
                .SetBodyIfNotNullOrEmpty(request.ToJson())
                .Build();
        }

        /// <summary>
        /// The unconfirmed phone is put into the query string in addition to the JSON body produced
        /// by the request's ToJson.
        /// </summary>
        public Request UserRegisterByPhoneRequest(UserRegisterByPhoneRequest request)
        {
            return builderFactory
                .CreateRequestBuilderWithoutSessionId(HttpMethods.Post, AuthPrefix + "v5.20/register-by-phone")
                .AppendToQuery("unconfirmedphone", request.UnconfirmedPhone)
                .SetBodyIfNotNullOrEmpty(request.ToJson())
                .AppendHeader(ContentType, ContentTypeNames.Json)
                .Build();
        }

        /// <summary>
        /// Unlike the other registration calls, the raw confirmation code is the body and no JSON
        /// content type header is added.
        /// </summary>
        public Request UserRegisterByPhoneApproveRequest(ApprovePhoneRequest request)
        {
            return builderFactory
                .CreateRequestBuilderWithoutSessionId(HttpMethods.Post, AuthPrefix + "v5.20/register-by-phone-approve")
                .AppendToQuery("phone", request.Phone)
                .SetHeaderIfNotNullOrEmpty("X-Real-IP", request.IpAddress)
                .SetBodyIfNotNullOrEmpty(request.ConfirmationCode)
                .Build();
        }
        
        /// <summary>
        /// Email and key are sent as query parameters, with the client address in X-Real-IP; no
        /// body is set.
        /// </summary>
        public Request UserRegisterApproveRequest(ApproveEmailRequest request)
        {
            return builderFactory
                .CreateRequestBuilderWithoutSessionId(HttpMethods.Post, AuthPrefix + "v5.20/user-register-approve")
                .AppendToQuery("email", request.Email)
                .AppendToQuery("key", request.Key)
                .SetHeaderIfNotNullOrEmpty("X-Real-IP", request.IpAddress)
                .AppendHeader(ContentType, ContentTypeNames.Json)
                .Build();
        }
        
        /// <summary>
        /// The session id is a separate argument that defaults to null rather than a field of the
        /// request, so callers without one can omit it.
        /// </summary>
        public Request UserRegisterTrustedRequest(UserRegisterTrustedRequest request, string sessionId = null)
        {
            return builderFactory
                .CreateRequestBuilderWithSessionId(HttpMethods.Post, AuthPrefix + "v5.20/user-register-trusted", sessionId)
                .AppendHeader(ContentType, ContentTypeNames.Json)
                .SetBodyIfNotNullOrEmpty(request.ToJson())
                .Build();
        }

        /// <summary>
        /// The password is sent as the raw POST body rather than in the URL.
        /// </summary>
        public Request GetPassStrengthRequest(string password)
        {
            return builderFactory
                .CreateRequestBuilderWithoutSessionId(HttpMethods.Post, AuthPrefix + "v5.20/get-pass-strength")
                .SetBodyIfNotNullOrEmpty(password)
                .Build();
        }

        /// <summary>
        /// A GET request whose only input is the user id in the query; it has no body.
        /// </summary>
        public Request GetPassLeakedLevelRequest(GetPassLeakedLevelRequest request)
        {
            return builderFactory
                .CreateRequestBuilderWithoutSessionId(HttpMethods.Get, AuthPrefix + "v5.20/get-pass-leaked-level")
                .AppendToQuery("userid", request.UserId)
                .Build();
        }

        /// <summary>
        /// Uses the session id carried by the request. Login and the remember-second-factor flag go
        /// to the query, the password to the body and the bypass and partial-factor tokens to
        /// headers. The user context goes through SetNonEmptyContextParameters.
        /// </summary>
        public Request AuthByPassRequest(AuthByPassRequest request)
        {
            return
                builderFactory.CreateRequestBuilderWithGivenSessionId(HttpMethods.Post,
                        AuthPrefix + "v5.20/authenticate-by-pass", request.SessionId)
                    .AppendToQuery("login", request.Login)
                    .SetHeaderIfNotNullOrEmpty("bypass-token", request.BypassToken)
                    .SetBodyIfNotNullOrEmpty(request.Password)
                    .SetHeaderIfNotNullOrEmpty("Partial-Factor-Token", request.PartialFactorToken)
                    .AppendToQuery("remember-second-factor", request.RememberSecondFactor)
                    .SetNonEmptyContextParameters(request.UserRequestContext)
                    .Build();
        }

        public Request AuthByCertRequest(AuthByCertRequest request)
        {
            // The flags are turned into lowercase text by hand: true.ToString() gives "True", and
            // ToLower makes it "true".
            return
                builderFactory
                    .CreateRequestBuilderWithGivenSessionId(HttpMethods.Post, AuthPrefix + "v5.20/authenticate-by-cert",
                        request.SessionId)
                    .AppendToQuery("free", request.IsFree.ToString().ToLower())
                    .AppendToQuery("ignore-untrusted-heuristic-error", request.IgnoreUntrustedHeuristicError.ToString().ToLower())
                    .AppendToQuery("register-if-not-exist", request.RegisterIfNotExist.ToString().ToLower())
                    .SetHeaderIfNotNullOrEmpty("Partial-Factor-Token", request.PartialFactorToken)
                    .SetBodyIfNotNullOrEmpty(request.Cert)
                    .Build();
        }

        /// <summary>
        /// Only the certificate is sent, as the body, and no session id is attached.
        /// </summary>
        public Request GetTokenByCertRequest(GetTokenByCertRequest request)
        {
            return
                builderFactory
                    .CreateRequestBuilderWithoutSessionId(HttpMethods.Post, AuthPrefix + "v5.20/get-token-by-cert")
                    .SetBodyIfNotNullOrEmpty(request.Cert)
                    .Build();
        }

        /// <summary>
        /// Same shape as GetTokenByCertRequest; only the path differs.
        /// </summary>
        public Request RegisterByCertRequest(RegisterByCertRequest request)
        {
            return
                builderFactory
                    .CreateRequestBuilderWithoutSessionId(HttpMethods.Post, AuthPrefix + "v5.20/register-by-cert")
                    .SetBodyIfNotNullOrEmpty(request.Cert)
                    .Build();
        }

        /// <summary>
        /// RememberIp gets the same manual lowercase conversion as the certificate flags, and the
        /// decrypted key is the body.
        /// </summary>
        public Request ApproveCertRequest(ApproveCertRequest request)
        {
            return
                builderFactory
                    .CreateRequestBuilderWithoutSessionId(HttpMethods.Post, AuthPrefix + "v5.20/approve-cert")
                    .AppendToQuery("thumbprint", request.Thumbprint)
                    .AppendToQuery("rememberip", request.RememberIp.ToString().ToLower())
                    .SetHeaderIfNotNullOrEmpty("bypass-token", request.BypassToken)
                    .SetNonEmptyContextParameters(request.UserRequestContext)
                    .SetBodyIfNotNullOrEmpty(request.DecryptedKey)
                    .Build();
        }

        /// <summary>
        /// The whole request object is serialized with Portal.Common.JsonSerializer.Instance rather
        /// than the static jsonSerializer field or ToJson, so that serializer's settings shape this
        /// body.
        /// </summary>
        public Request AuthByUntrustedCertRequest(AuthByUntrustedCertRequest request)
        {
            return
                builderFactory
                    .CreateRequestBuilderWithGivenSessionId(HttpMethods.Post,
                                             AuthPrefix + "v5.20/authenticate-by-untrusted-cert", request.SessionId)
                    .AppendToQuery("free", request.IsFree.ToString().ToLower())
                    .AppendHeader(ContentType, ContentTypeNames.Json)
                    .SetBodyIfNotNullOrEmpty(Portal.Common.JsonSerializer.Instance.Serialize(request))
                    .Build();
        }

        /// <summary>
        /// Overload picked when the argument is an AuthByPhoneRequest; the unconfirmed-phone
        /// overload below shares the name but targets another path.
        /// </summary>
        public Request AuthByPhoneRequest(AuthByPhoneRequest request)
        {
            string url;
            // Sms maps to authenticate-by-sms and Call to authenticate-by-call; any other value
            // throws before a builder is created.
            switch (request.ConfirmationType)
            {
                case PhoneConfirmationType.Sms:
                    url = AuthPrefix + "v5.20/authenticate-by-sms";
                    break;
                case PhoneConfirmationType.Call:
                    url = AuthPrefix + "v5.20/authenticate-by-call";
                    break;
                default:
                    // Throwing the returned exception in the default branch lets url count as
                    // definitely assigned after the switch.
                    throw GetPhoneConfirmationOutOfRangeException(nameof(request.ConfirmationType),
                        request.ConfirmationType);
            }

            // Phone takes precedence over UnconfirmedPhone: if Phone is null and UnconfirmedPhone
            // is set, the unconfirmed number is sent as "phone".
            var builder = 
                builderFactory.CreateRequestBuilderWithGivenSessionId(HttpMethods.Post, url, request.SessionId)
                    .AppendToQuery("userId", request.UserId)
                    .AppendToQuery("phone", request.Phone ?? request.UnconfirmedPhone)
                    .AppendToQuery("product-id", request.ProductId)
                    .SetHeaderIfNotNullOrEmpty("Partial-Factor-Token", request.PartialFactorToken)
                    .SetNonEmptyContextParameters(request.UserRequestContext)
                    .SetBodyIfNotNullOrEmpty(request.SmsTemplate);

            // The flag is added only when true, so a false value leaves skip-code-sending out of
            // the query entirely.
            if (request.SkipCodeSending)
                builder = builder.AppendToQuery("skip-code-sending", request.SkipCodeSending);

            return builder.Build();
        }

        /// <summary>
        /// Same dispatch as AuthByPhoneRequest: Sms goes to approve-sms, Call to approve-call, and
        /// anything else throws.
        /// </summary>
        public Request ApprovePhoneRequest(ApprovePhoneRequest request)
        {
            string url;
            switch (request.ConfirmationType)
            {
                case PhoneConfirmationType.Sms:
                    url = AuthPrefix + "v5.20/approve-sms";
                    break;
                case PhoneConfirmationType.Call:
                    url = AuthPrefix + "v5.20/approve-call";
                    break;
                default:
                    throw GetPhoneConfirmationOutOfRangeException(nameof(request.ConfirmationType),
                        request.ConfirmationType);
            }

            // Unlike the certificate methods, these boolean flags are passed straight to
            // AppendToQuery without the manual lowercase conversion.
            return builderFactory
                .CreateRequestBuilderWithGivenSessionId(HttpMethods.Post, url, request.SessionId)
                .AppendToQuery("phone", request.Phone)
                .SetHeaderIfNotNullOrEmpty("bypass-token", request.BypassToken)
                .AppendToQuery("rememberip", request.RememberIp)
                .AppendToQuery("remember-second-factor", request.RememberSecondFactor)
                .AppendToQuery("secondFactorEnabled", request.SecondFactorEnabled)
                .SetBodyIfNotNullOrEmpty(request.ConfirmationCode)
                .AppendHeader(ContentType, ContentTypeNames.Json)
                .SetNonEmptyContextParameters(request.UserRequestContext)
                .Build();
        }

        /// <summary>
        /// Overload for the unconfirmed-phone request. The static jsonSerializer field serializes
        /// the whole object as the JSON body, and the client address goes into X-Real-IP.
        /// </summary>
        public Request AuthByPhoneRequest(DataModelAuth.AuthByUnconfirmedPhoneRequest request)
        {
            return builderFactory
                .CreateRequestBuilderWithoutSessionId(HttpMethods.Post, AuthPrefix + "v5.20/auth-by-unconfirmed-phone")
                .SetHeaderIfNotNullOrEmpty("X-Real-IP", request.IpAddress)
                .SetBodyIfNotNullOrEmpty(jsonSerializer.Serialize(request))
                .AppendHeader(ContentType, ContentTypeNames.Json)
                .Build();
        }

        /// <summary>
        /// Same shape as the unconfirmed-phone authentication above, aimed at the approve path.
        /// </summary>
        public Request ApprovePhoneRequest(DataModelAuth.ApproveUnconfirmedPhoneRequest request)
        {
            return builderFactory
                .CreateRequestBuilderWithoutSessionId(HttpMethods.Post, AuthPrefix + "v5.20/approve-unconfirmed-phone")
                .SetHeaderIfNotNullOrEmpty("X-Real-IP", request.IpAddress)
                .SetBodyIfNotNullOrEmpty(jsonSerializer.Serialize(request))
                .AppendHeader(ContentType, ContentTypeNames.Json)
                .Build();
        }

        /// <summary>
        /// Same serialized-body pattern, applied to approving an unconfirmed email.
        /// </summary>
        public Request ApproveEmailRequest(ApproveUnconfirmedEmailRequest request)
        {
            return builderFactory
                .CreateRequestBuilderWithoutSessionId(HttpMethods.Post, AuthPrefix + "v5.20/approve-unconfirmed-email")
                .SetHeaderIfNotNullOrEmpty("X-Real-IP", request.IpAddress)
                .SetBodyIfNotNullOrEmpty(jsonSerializer.Serialize(request))
                .AppendHeader(ContentType, ContentTypeNames.Json)
                .Build();
        }

        /// <summary>
        /// Overload for the unconfirmed-email request; it follows the same pattern as the
        /// unconfirmed-phone methods.
        /// </summary>
        public Request AuthByEmailRequest(AuthByUnconfirmedEmailRequest request)
        {
            return builderFactory
                .CreateRequestBuilderWithoutSessionId(HttpMethods.Post,
                                                      AuthPrefix + "v5.20/auth-by-unconfirmed-email")
                .SetHeaderIfNotNullOrEmpty("X-Real-IP", request.IpAddress)
                .SetBodyIfNotNullOrEmpty(jsonSerializer.Serialize(request))
                .AppendHeader(ContentType, ContentTypeNames.Json)
                .Build();
        }

        /// <summary>
        /// Marked obsolete, so callers get a warning carrying the message "removed from API"; the
        /// method still builds the request.
        /// </summary>
        [Obsolete("removed from API")]
        public Request AuthByIpRequest(string sessionId, string refreshToken, string ipAddress)
        {
            return builderFactory
                .CreateRequestBuilderWithGivenSessionId(HttpMethods.Post,
                                                        AuthPrefix + "v5.20/authenticate-by-ipaddr", sessionId)
                .AppendToQuery("refresh-token", refreshToken)
                .SetHeaderIfNotNullOrEmpty("X-Real-IP", ipAddress)
                .AppendHeader(ContentType, ContentTypeNames.Json)
                .Build();
        }

        /// <summary>
        /// Uses the request's own session id and maps most fields straight to query parameters.
        /// SerializeWithDefaultSettings first turns the template variables into a JSON string,
        /// which is sent as one query value.
        /// </summary>
        public Request AuthByEmailRequest(AuthByEmailRequest request)
        {
            var builder = builderFactory
                .CreateRequestBuilderWithSessionId(HttpMethods.Post, AuthPrefix + "v5.20/authenticate-by-email",
                                                   request.SessionId)
                .AppendToQuery("userid", request.UserId)
                .AppendToQuery("login", request.Login)
                .AppendToQuery("unconfirmedlogin", request.UnconfirmedLogin)
                .AppendToQuery("extendinfo", request.ExtendInfo)
                .AppendToQuery("from", request.From)
                .AppendToQuery("replay", request.Reply)
                .AppendToQuery("channelid", request.ChannelId)
                .AppendToQuery("templateid", request.SpamTemplateId)
                .AppendToQuery("subject", request.Subject)
                .AppendToQuery("spamtemplatevariables", JsonSerializer.SerializeWithDefaultSettings(request.SpamTemplateVariables))
                .SetHeaderIfNotNullOrEmpty("Partial-Factor-Token", request.PartialFactorToken)
                .SetNonEmptyContextParameters(request.UserRequestContext)
                .SetBodyIfNotNullOrEmpty(request.BackUrlInfo);
            // The link lifetime is sent as a tick count, ten million ticks per second, so a TTL of
            // one minute becomes 600000000; with no TTL the parameter is left out.
            if (request.LinkTTL != null)
                builder.AppendToQuery("ttl", request.LinkTTL.Value.Ticks);

            return builder.Build();
        }

        public Request ApproveEmailRequest(ApproveEmailRequest request)
        {
            return builderFactory
                .CreateRequestBuilderWithoutSessionId(HttpMethods.Post, AuthPrefix + "v5.20/approve-email")
                .AppendToQuery("email", request.Email)
                .AppendToQuery("key", request.Key)
                .SetHeaderIfNotNullOrEmpty("bypass-token", request.BypassToken)
                .AppendToQuery("secondFactorEnabled", request.SecondFactorEnabled)
                .AppendHeader(ContentType, ContentTypeNames.Json)
                .SetNonEmptyContextParameters(request.UserRequestContext)
                .Build();
        }

        /// <summary>
        /// The name of the first query parameter comes from IdentityKey, so the caller decides
        /// which identity field is sent. The signature is the body, and the session id defaults to
        /// null.
        /// </summary>
        public Request AuthByTrusterRequest(AuthByTrusterRequest request, string sessionId = null)
        {
            return builderFactory
                .CreateRequestBuilderWithSessionId(HttpMethods.Post, AuthPrefix + "v5.20/authenticate-by-truster", sessionId)
                .AppendToQuery(request.IdentityKey, request.IdentityValue)
                .AppendToQuery("serviceUserId", request.ServiceUserId)
                .AppendToQuery("timestamp", request.Timestamp)
                .SetBodyIfNotNullOrEmpty(request.Sign)
                .Build();
        }

        /// <summary>
        /// Confirms a truster with id and key in the query and the client address as X-Real-IP.
        /// </summary>
        public Request ApproveTrusterRequest(ApproveTrusterRequest request)
        {
            return builderFactory
                .CreateRequestBuilderWithoutSessionId(HttpMethods.Post, AuthPrefix + "v5.20/approve-truster")
                .SetHeaderIfNotNullOrEmpty("X-Real-IP", request.IpAddress)
                .AppendToQuery("id", request.Id)
                .AppendToQuery("key", request.Key)
                .AppendHeader(ContentType, ContentTypeNames.Json)
                .Build();
        }

        /// <summary>
        /// The caller-supplied idempotency key is sent as the Idempotency-key header, and the
        /// request object itself becomes the body through SetBody.
        /// </summary>
        public Request AuthByTrustedJwtRequest(AuthByTrustedJwtRequest authByTrustedJwtRequest, string idempotencyKey)
        {
            return builderFactory
                .CreateRequestBuilderWithoutSessionId(HttpMethods.Post, AuthPrefix + "v5.20/authenticate-by-trusted-jwt")
                .SetBody(authByTrustedJwtRequest)
                .AppendHeader("Idempotency-key", idempotencyKey)
                .Build();
        }

        /// <summary>
        /// The user id is formatted with Guid.ToString(), which gives 32 hex digits in hyphenated
        /// groups, and the password data becomes the body.
        /// </summary>
        public Request SetPasswordRequest(Guid userId, string sessionId, DataModelAuth.SetPasswordRequest requestBody)
        {
            return builderFactory
                .CreateRequestBuilderWithSessionId(HttpMethods.Post, AuthPrefix + "v5.20/set-password", sessionId)
                .AppendToQuery("id", userId.ToString())
                .SetBody(requestBody)
                .AppendHeader(ContentType, ContentTypeNames.Json)
                .Build();
        }

        /// <summary>
        /// Same path shape as SetPasswordRequest but with no body; only the session and the user id
        /// are sent.
        /// </summary>
        public Request DeletePasswordRequest(Guid userId, string sessionId)
        {
            return builderFactory
                .CreateRequestBuilderWithSessionId(HttpMethods.Post, AuthPrefix + "v5.20/delete-password", sessionId)
                .AppendToQuery("id", userId.ToString())
                .AppendHeader(ContentType, ContentTypeNames.Json)
                .Build();
        }

        /// <summary>
        /// A PUT whose three identifiers travel only as query parameters with capitalized names.
        /// </summary>
        public Request RegisterExternalServiceIdRequest(
            RegisterExternalServiceIdRequest registerRequest)
        {
            return builderFactory.CreateRequestBuilderWithoutSessionId(HttpMethods.Put,
                    AuthPrefix + "v5.20/register-external-service-id")
                .AppendToQuery("ServiceUserId", registerRequest.ServiceUserId)
                .AppendToQuery("Phone", registerRequest.Phone)
                .AppendToQuery("UserId", registerRequest.UserId)
                .Build();
        }
        
        /// <summary>
        /// The delegated request object is the entire body; no session id or header is added.
        /// </summary>
        public Request AuthDelegatedRequest(DataModelAuth.Requests.AuthDelegatedRequest request)
        {
            return builderFactory
                .CreateRequestBuilderWithoutSessionId(HttpMethods.Post, AuthPrefix + "v5.20/authenticate-delegate")
                .SetBody(request)
                .Build();
        }

        /// <summary>
        /// Same pattern as AuthDelegatedRequest, on the register-delegated path.
        /// </summary>
        public Request RegisterDelegatedRequest(DataModelAuth.Requests.DelegatedRegisterRequest request)
        {
            return builderFactory
                .CreateRequestBuilderWithoutSessionId(HttpMethods.Post, AuthPrefix + "v5.20/register-delegated")
                .SetBody(request)
                .Build();
        }

        /// <summary>
        /// TTL is added only when it has a value, and the template only when it is not null. The
        /// template is wrapped in an anonymous object, so the body has a single SmsTemplate member.
        /// </summary>
        public Request PhoneCheckRequest(DataModelAuth.PhoneCheckRequest request)
        {
            var builder = builderFactory
                .CreateRequestBuilderWithoutSessionId(HttpMethods.Post, AuthPrefix + "v5.20/phone/check")
                .AppendToQuery("phone", request.Phone);

            if (request.Ttl.HasValue)
                builder.AppendToQuery("TTL", request.Ttl);
            
            if (request.SmsTemplate is not null)
                builder.SetBody(new { request.SmsTemplate });

            // The client IP is passed as text; when Ip is null the ?. operator passes null
            // instead.
            builder.SetClientIpAddress(request.Ip?.ToString());

            return builder.Build();
        }

        /// <summary>
        /// Phone and code both go to the query, the client IP as text as in PhoneCheckRequest, and
        /// no body is set.
        /// </summary>
        public Request PhoneApproveRequest(DataModelAuth.PhoneApproveRequest request)
        {
            var builder = builderFactory
                .CreateRequestBuilderWithoutSessionId(HttpMethods.Post, AuthPrefix + "v5.20/phone/approve")
                .AppendToQuery("phone", request.Phone)
                .AppendToQuery("code", request.Code);
            
            builder.SetClientIpAddress(request.Ip?.ToString());
            
            return builder.Build();
        }

        /// <summary>
        /// The code is wrapped in an object with one Code member for the body. The user id and the
        /// remember flag go to the query, and the partial-factor token to a header.
        /// </summary>
        public Request AuthByTotpRequest(AuthByTotpRequest request)
        {
            return builderFactory
                .CreateRequestBuilderWithoutSessionId(HttpMethods.Post, AuthPrefix + "v5.20/auth-by-totp")
                .SetBody(new { request.Code })
                .SetHeaderIfNotNullOrEmpty("Partial-Factor-Token", request.PartialFactorToken)
                .SetNonEmptyContextParameters(request.UserRequestContext)
                .AppendToQuery("userid", request.UserId)
                .AppendToQuery("remember-second-factor", request.RememberSecondFactor)
                .Build();
        }
        
        /// <summary>
        /// The request object is both the body and the source of the context parameters.
        /// </summary>
        public Request AuthByPasskeyRequest(AuthByPasskeyRequest request)
        {
            return
                builderFactory.CreateRequestBuilderWithoutSessionId(HttpMethods.Post,
                        AuthPrefix + "v5.20/authenticate-by-passkey")
                    .SetBody(request)
                    .SetNonEmptyContextParameters(request.UserRequestContext)
                    .Build();
        }
        
        /// <summary>
        /// Mirrors AuthByPasskeyRequest on the approve-passkey path.
        /// </summary>
        public Request ApprovePasskeyRequest(ApprovePasskeyRequest request)
        {
            return
                builderFactory.CreateRequestBuilderWithoutSessionId(HttpMethods.Post,
                        AuthPrefix + "v5.20/approve-passkey")
                    .SetBody(request)
                    .SetNonEmptyContextParameters(request.UserRequestContext)
                    .Build();
        }

        /// <summary>
        /// The whole API key request is the body; no session id or header is set here.
        /// </summary>
        public Request AuthByApiKeyRequest(DataModelAuth.AuthByApiKeyRequest request)
        {
            return builderFactory
                .CreateRequestBuilderWithoutSessionId(HttpMethods.Post, AuthPrefix + "v5.20/auth-by-apikey")
                .SetBody(request)
                .Build();
        }

        /// <summary>
        /// The push id is appended as a path segment, so a PushId of 42 gives
        /// "auth/v5.20/totp/push-messages/42".
        /// </summary>
        public Request GetPushMessageRequest(GetPushMessageRequest request)
        {
            return builderFactory.CreateRequestBuilderWithoutSessionId(
                    HttpMethods.Get, AuthPrefix + "v5.20/totp/push-messages" + $"/{request.PushId}")
                .Build();
        }

        /// <summary>
        /// Posts to the same collection path without an id segment, with the user and external
        /// client ids in the query.
        /// </summary>
        public Request PostPushMessageRequest(PostPushMessageRequest request)
        {
            return builderFactory.CreateRequestBuilderWithoutSessionId(
                    HttpMethods.Post, AuthPrefix + "v5.20/totp/push-messages")
                .AppendToQuery("userid", request.UserId)
                .AppendToQuery("externalclientid", request.ExternalClientId)
                .SetHeaderIfNotNullOrEmpty("Partial-Factor-Token", request.PartialFactorToken)
                .Build();
        }

        /// <summary>
        /// A PUT that carries the whole request as its body.
        /// </summary>
        public Request CreateAuthCodeRequest(CreateAuthCodeRequest request)
        {
            return builderFactory.CreateRequestBuilderWithoutSessionId(
                    HttpMethods.Put, AuthPrefix + "v5.20/auth-codes")
                .SetBody(request)
                .Build();
        }

        /// <summary>
        /// Uses the same idempotency header pattern as AuthByTrustedJwtRequest, with the request
        /// object as the body.
        /// </summary>
        public Request ResolveAuthCodeRequest(ResolveAuthCodeRequest request, string idempotencyKey)
        {
            return builderFactory.CreateRequestBuilderWithoutSessionId(
                    HttpMethods.Post, AuthPrefix + "v5.20/auth-codes/resolve")
                .SetBody(request)
                .AppendHeader("Idempotency-key", idempotencyKey)
                .Build();
        }

        /// <summary>
        /// The factor type enum is sent as its member name in lower case, so a member named
        /// Password would be sent as "password".
        /// </summary>
        public Request BypassFirstFactorRequest(BypassFirstFactorRequest request)
        {
            return builderFactory.CreateRequestBuilderWithoutSessionId(
                    HttpMethods.Post, AuthPrefix + "v5.20/bypass-first-factor")
                .AppendToQuery("user-id", request.UserId)
                .AppendToQuery("first-factor-type", request.FirstFactorType.ToString().ToLower())
                .Build();
        }

        /// <summary>
        /// Returns the exception rather than throwing it, so each switch can throw it itself; the
        /// message names the unexpected value.
        /// </summary>
        private ArgumentOutOfRangeException GetPhoneConfirmationOutOfRangeException(string paramName, PhoneConfirmationType confirmationType)
        {
            return new ArgumentOutOfRangeException(paramName, $"Unexpected phone confirmation type: {confirmationType}");
        }
    }
}
