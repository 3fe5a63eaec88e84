/*
 * Builds the HTTP requests an OpenID Connect client sends: token grants, introspection,
 * revocation, device authorization, several authentication channels, user info, grants, discovery
 * and signing keys. Most public methods check their required fields, write a form body through a
 * content builder and pass it to BuildClientAuthenticatedRequest. That method turns the body into
 * a POST with JSON Accept, the given content type, Basic client authentication and an optional
 * X-Real-IP header. Credentials given to the constructor take precedence over the ClientId and
 * ClientSecret carried on each request. The two certificate methods send multipart bodies, and the
 * rest send url-encoded ones.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Vostok.Clusterclient.Core.Model;

namespace Portal.OpenIdConnect.Client.Internal
{
	internal class RequestFactory
	{
		private const string UrlencodedContentType = "application/x-www-form-urlencoded";
		/// <summary>
		/// Optional factory-wide credentials. When set, they replace each request's ClientId and
		/// ClientSecret in Basic headers and form bodies, and the grants methods read the secret
		/// from here directly.
		/// </summary>
		private readonly ClientCredentials clientCredentials;

		/// <summary>
		/// Validation runs only when credentials are passed, so a factory that holds credentials
		/// always holds a non-blank pair. Whitespace-only values count as missing and raise
		/// ArgumentNullException; nameof yields just "ClientId" or "ClientSecret" as the parameter
		/// name.
		/// </summary>
		public RequestFactory(ClientCredentials clientCredentials = null)
		{
			if (clientCredentials != null)
			{
				if (string.IsNullOrWhiteSpace(clientCredentials.ClientId))
				{
					throw new ArgumentNullException(nameof(clientCredentials.ClientId));
				}

				if (string.IsNullOrWhiteSpace(clientCredentials.ClientSecret))
				{
					throw new ArgumentNullException(nameof(clientCredentials.ClientSecret));
				}
			}

			// Stored as given, so a null here makes later code that dereferences clientCredentials
			// directly (grants) throw NullReferenceException.
			this.clientCredentials = clientCredentials;
		}

		/// <summary>
		/// Targets /connect/introspect instead of the default token path; a blank Token throws
		/// before any body is built.
		/// </summary>
		public Request IntrospectionRequest(IntrospectionRequest request)
		{
			if (string.IsNullOrWhiteSpace(request.Token))
			{
				throw new ArgumentNullException(nameof(request.Token));
			}

			var formContent = new FormUrlEncodedContentBuilder()
				.Add("token", request.Token)
				.AddIfNotNull("token_type_hint", request.TokenTypeHint)
				.ToString();

			return BuildClientAuthenticatedRequest(formContent, request, "/connect/introspect", UrlencodedContentType);
		}

		/// <summary>
		/// Nothing is validated here: Scope goes to AddScope as given, and the body is posted to
		/// the default /connect/token path.
		/// </summary>
		public Request ClientCredentialsTokenRequest(ClientCredentialsTokenRequest request)
		{
			var formContent = new FormUrlEncodedContentBuilder()
				.AddGrantType("client_credentials")
				.AddScope(request.Scope)
				.ToString();

			return BuildClientAuthenticatedRequest(formContent, request, contentType: UrlencodedContentType);
		}


		/// <summary>
		/// Code and RedirectUri must both be non-blank, while CodeVerifier only goes through
		/// AddIfNotNull, so it is the one optional field of this grant.
		/// </summary>
		public Request AuthorizationCodeTokenRequest(AuthorizationCodeTokenRequest request)
		{
			if (string.IsNullOrWhiteSpace(request.Code))
			{
				throw new ArgumentNullException(nameof(request.Code));
			}

			if (string.IsNullOrWhiteSpace(request.RedirectUri))
			{
				throw new ArgumentNullException(nameof(request.RedirectUri));
			}

			var formContent = new FormUrlEncodedContentBuilder()
				.AddGrantType("authorization_code")
				.Add("code", request.Code)
				.Add("redirect_uri", request.RedirectUri)
				.AddIfNotNull("code_verifier", request.CodeVerifier)
				.ToString();

			return BuildClientAuthenticatedRequest(formContent, request, contentType: UrlencodedContentType);
		}

		/// <summary>
		/// The grant type is the full device-code URN rather than a short name; only DeviceCode is
		/// required.
		/// </summary>
		public Request DeviceCodeTokenRequest(DeviceCodeTokenRequest request)
		{
			if (string.IsNullOrWhiteSpace(request.DeviceCode))
			{
				throw new ArgumentNullException(nameof(request.DeviceCode));
			}

			var formContent = new FormUrlEncodedContentBuilder()
				.AddGrantType("urn:ietf:params:oauth:grant-type:device_code")
				.Add("device_code", request.DeviceCode)
				.ToString();

			return BuildClientAuthenticatedRequest(formContent, request, contentType: UrlencodedContentType);
		}

		/// <summary>
		/// Starts the device flow at /connect/deviceauthorization. Unlike the token grants, Scope
		/// is mandatory here and no grant_type is written.
		/// </summary>
		public Request DeviceAuthorizationRequest(DeviceAuthorizationRequest request)
		{
			if (string.IsNullOrWhiteSpace(request.Scope))
			{
				throw new ArgumentNullException(nameof(request.Scope));
			}

			var formContent = new FormUrlEncodedContentBuilder()
				.Add("scope", request.Scope)
				.ToString();

			return BuildClientAuthenticatedRequest(formContent, request, "/connect/deviceauthorization", UrlencodedContentType);
		}

		/// <summary>
		/// RefreshToken must be non-blank; Scope is passed along as given.
		/// </summary>
		public Request RefreshTokenRequest(RefreshTokenRequest request)
		{
			if (string.IsNullOrWhiteSpace(request.RefreshToken))
			{
				throw new ArgumentNullException(nameof(request.RefreshToken));
			}

			var formContent = new FormUrlEncodedContentBuilder()
				.AddGrantType("refresh_token")
				.Add("refresh_token", request.RefreshToken)
				.AddScope(request.Scope)
				.ToString();

			return BuildClientAuthenticatedRequest(formContent, request, contentType: UrlencodedContentType);
		}

		/// <summary>
		/// Only UserName is checked. Password and PartialFactorToken reach Add even when null or
		/// empty.
		/// </summary>
		public Request PasswordTokenRequest(PasswordTokenRequest request)
		{
			if (string.IsNullOrWhiteSpace(request.UserName))
			{
				throw new ArgumentNullException(nameof(request.UserName));
			}

			var formContent = new FormUrlEncodedContentBuilder()
				.AddGrantType("password")
				.AddScope(request.Scope)
				.Add("username", request.UserName)
				.Add("password", request.Password)
				.Add("partial_factor_token", request.PartialFactorToken)
				.ToString();

			return BuildClientAuthenticatedRequest(formContent, request, contentType: UrlencodedContentType);
		}

		/// <summary>
		/// Only AuthSid is required; the grant type and the field share the same name, auth_sid.
		/// </summary>
		public Request AuthSidTokenRequest(AuthSidTokenRequest request)
		{
			if (string.IsNullOrWhiteSpace(request.AuthSid))
			{
				throw new ArgumentNullException(nameof(request.AuthSid));
			}

			var formContent = new FormUrlEncodedContentBuilder()
				.AddGrantType("auth_sid")
				.AddScope(request.Scope)
				.Add("auth_sid", request.AuthSid)
				.ToString();

			return BuildClientAuthenticatedRequest(formContent, request, contentType: UrlencodedContentType);
		}

		/// <summary>
		/// Thumbprint and DecryptedKey are both required. The key bytes are Base64-encoded into a
		/// multipart body; for example, bytes {1, 2, 3} become "AQID".
		/// </summary>
		public Request CertificateTokenRequest(CertificateTokenRequest request)
		{
			if (string.IsNullOrWhiteSpace(request.Thumbprint))
			{
				throw new ArgumentNullException(nameof(request.Thumbprint));
			}

			if (request.DecryptedKey == null)
			{
				throw new ArgumentNullException(nameof(request.DecryptedKey));
			}

			var formContent = new FormDataContentBuilder()
				.AddGrantType("certificate")
				.AddScope(request.Scope)
				.Add("decrypted_key", Convert.ToBase64String(request.DecryptedKey))
				.Add("thumbprint", request.Thumbprint)
				.ToString();

			// The receiver splits a multipart body on the boundary named in this header, so
			// changing this string means changing the delimiter the body builder writes as well.
			return BuildClientAuthenticatedRequest(formContent, request, contentType: "multipart/form-data; boundary=--form_data_boundary----");
		}

		/// <summary>
		/// Email and Key must both be non-blank before the email grant body is written.
		/// </summary>
		public Request EmailTokenRequest(EmailTokenRequest request)
		{
			if (string.IsNullOrWhiteSpace(request.Email))
			{
				throw new ArgumentNullException(nameof(request.Email));
			}

			if (string.IsNullOrWhiteSpace(request.Key))
			{
				throw new ArgumentNullException(nameof(request.Key));
			}

			var formContent = new FormUrlEncodedContentBuilder()
				.AddGrantType("email")
				.AddScope(request.Scope)
				.Add("email", request.Email)
				.Add("key", request.Key)
				.ToString();

			return BuildClientAuthenticatedRequest(formContent, request, contentType: UrlencodedContentType);
		}

		/// <summary>
		/// Phone and ConfirmationCode are required; the body matches CallTokenRequest except for
		/// the grant type "sms".
		/// </summary>
		public Request SmsTokenRequest(SmsTokenRequest request)
		{
			if (string.IsNullOrWhiteSpace(request.Phone))
			{
				throw new ArgumentNullException(nameof(request.Phone));
			}

			if (string.IsNullOrWhiteSpace(request.ConfirmationCode))
			{
				throw new ArgumentNullException(nameof(request.ConfirmationCode));
			}

			var formContent = new FormUrlEncodedContentBuilder()
				.AddGrantType("sms")
				.AddScope(request.Scope)
				.Add("phone", request.Phone)
				.Add("confirmation_code", request.ConfirmationCode)
				.Add("partial_factor_token", request.PartialFactorToken)
				.ToString();

			return BuildClientAuthenticatedRequest(formContent, request, contentType: UrlencodedContentType);
		}

		/// <summary>
		/// Same fields and checks as SmsTokenRequest; only the grant type "call" differs.
		/// </summary>
		public Request CallTokenRequest(CallTokenRequest request)
		{
			if (string.IsNullOrWhiteSpace(request.Phone))
			{
				throw new ArgumentNullException(nameof(request.Phone));
			}

			if (string.IsNullOrWhiteSpace(request.ConfirmationCode))
			{
				throw new ArgumentNullException(nameof(request.ConfirmationCode));
			}

			var formContent = new FormUrlEncodedContentBuilder()
				.AddGrantType("call")
				.AddScope(request.Scope)
				.Add("phone", request.Phone)
				.Add("confirmation_code", request.ConfirmationCode)
				.Add("partial_factor_token", request.PartialFactorToken)
				.ToString();

			return BuildClientAuthenticatedRequest(formContent, request, contentType: UrlencodedContentType);
		}

		/// <summary>
		/// A non-blank Token is the only requirement for the trusted grant.
		/// </summary>
		public Request TrustedTokenRequest(TrustedTokenRequest request)
		{
			if (string.IsNullOrWhiteSpace(request.Token))
			{
				throw new ArgumentNullException(nameof(request.Token));
			}

			var formContent = new FormUrlEncodedContentBuilder()
				.AddGrantType("trusted")
				.AddScope(request.Scope)
				.Add("token", request.Token)
				.ToString();

			return BuildClientAuthenticatedRequest(formContent, request, contentType: UrlencodedContentType);
		}

		/// <summary>
		/// Code is required. UserId is sent as its ToString text and is not checked here.
		/// </summary>
		public Request TotpTokenRequest(TotpTokenRequest request)
		{
			if (string.IsNullOrWhiteSpace(request.Code))
			{
				throw new ArgumentNullException(nameof(request.Code));
			}

			var formContent = new FormUrlEncodedContentBuilder()
				.AddGrantType("totp")
				.AddScope(request.Scope)
				.Add("user_id", request.UserId.ToString())
				.Add("code", request.Code)
				.Add("partial_factor_token", request.PartialFactorToken)
				.ToString();

			return BuildClientAuthenticatedRequest(formContent, request, contentType: UrlencodedContentType);
		}

		/// <summary>
		/// Posts to /authentication/certificate as multipart. The certificate's raw bytes from
		/// GetRawCertData are Base64-encoded, and Free is sent as the bool text "True" or "False".
		/// A null PublicKey throws before anything is encoded.
		/// </summary>
		public Request CertificateAuthenticationRequest(CertificateAuthenticationRequest request)
		{
			if (request.PublicKey == null)
			{
				throw new ArgumentNullException(nameof(request.PublicKey));
			}

			var formContent = new FormDataContentBuilder()
				.Add("public_key", Convert.ToBase64String(request.PublicKey.GetRawCertData()))
				.Add("free", request.Free.ToString())
				.AddIfNotNullOrEmpty("partial_factor_token", request.PartialFactorToken)
				.ToString();

			return BuildClientAuthenticatedRequest(formContent, request, "/authentication/certificate", "multipart/form-data; boundary=--form_data_boundary----");
		}

		public Request EmailAuthenticationRequest(EmailAuthenticationRequest request)
		{
			if (string.IsNullOrWhiteSpace(request.Login))
			{
				throw new ArgumentNullException(nameof(request.Login));
			}

			// Login is the only required field. Ttl is sent as a tick count, so a five-minute
			// TimeSpan becomes "3000000000"; a null Ttl yields null through ?. and goes to
			// AddIfNotNull.
			var formContentBuilder =
				new FormUrlEncodedContentBuilder()
					.Add("login", request.Login)
					.AddIfNotNull("channel_id", request.ChannelId)
					.AddIfNotNull("template_id", request.TemplateId)
					.AddIfNotNull("ttl", request.Ttl?.Ticks.ToString())
					.AddIfNotNull("unconfirmed_login", request.UnconfirmedLogin)
					.AddIfNotNull("user_id", request.UserId)
					.AddIfNotNull("partial_factor_token", request.PartialFactorToken);

			// The ?.Any() == true test is false for both null and empty collections, so the JSON
			// field is added only when at least one variable exists.
			if (request.SpamTemplateVariables?.Any() == true)
			{
				var spamVariables = JsonConvert.SerializeObject(request.SpamTemplateVariables);

				formContentBuilder.Add("spam_template_variables", spamVariables);
			}

			return BuildClientAuthenticatedRequest(
				formContentBuilder.ToString(),
				request,
				"/authentication/email",
				UrlencodedContentType);
		}

		/// <summary>
		/// Dry is written as "True" or "False" by bool.ToString; Phone is the only required field.
		/// </summary>
		public Request SmsAuthenticationRequest(SmsAuthenticationRequest request)
		{
			if (string.IsNullOrWhiteSpace(request.Phone))
			{
				throw new ArgumentNullException(nameof(request.Phone));
			}

			var formContent = new FormUrlEncodedContentBuilder()
				.Add("phone", request.Phone)
				.Add("dry", request.Dry.ToString())
				.AddIfNotNull("template", request.Template)
				.AddIfNotNull("partial_factor_token", request.PartialFactorToken)
				.ToString();

			return BuildClientAuthenticatedRequest(formContent, request, "/authentication/sms", UrlencodedContentType);
		}

		/// <summary>
		/// Same shape as the SMS variant, but without a template field, and posted to
		/// /authentication/call.
		/// </summary>
		public Request CallAuthenticationRequest(CallAuthenticationRequest request)
		{
			if (string.IsNullOrWhiteSpace(request.Phone))
			{
				throw new ArgumentNullException(nameof(request.Phone));
			}

			var formContent = new FormUrlEncodedContentBuilder()
				.Add("phone", request.Phone)
				.Add("dry", request.Dry.ToString())
				.AddIfNotNull("partial_factor_token", request.PartialFactorToken)
				.ToString();

			return BuildClientAuthenticatedRequest(formContent, request, "/authentication/call", UrlencodedContentType);
		}

		/// <summary>
		/// The form body carries at most the partial factor token. UserId and ExternalClientId go
		/// into the query string of /authentication/totp/push-messages instead.
		/// </summary>
		public Request SendPushAuthenticationRequest(SendPushAuthenticationRequest request)
		{
			var formContent = new FormUrlEncodedContentBuilder()
				.AddIfNotNull("partial_factor_token", request.PartialFactorToken)
				.ToString();

			var requestWithUserId = BuildClientAuthenticatedRequest(formContent, request, "/authentication/totp/push-messages", UrlencodedContentType)
				.WithAdditionalQueryParameter("userId", request.UserId.ToString());

			return requestWithUserId
				.WithAdditionalQueryParameter("externalClientId", request.ExternalClientId);
		}

		/// <summary>
		/// Reads a push message by PushId with a GET. It builds Basic authentication itself rather
		/// than calling BuildClientAuthenticatedRequest, so it sends no body, no Content-Type and
		/// no X-Real-IP header.
		/// </summary>
		public Request GetPushAuthenticationRequest(GetPushAuthenticationRequest request)
		{
			return new Request("GET", new Uri($"/authentication/totp/push-messages/{request.PushId}", UriKind.Relative))
				.WithAcceptHeader("application/json")
				.WithBasicAuthorizationHeader(
					clientCredentials?.ClientId ?? request.ClientId,
					clientCredentials?.ClientSecret ?? request.ClientSecret
				);
		}

		/// <summary>
		/// The body is empty; the request carries only client authentication and the optional
		/// client IP to the passkey endpoint.
		/// </summary>
		public Request PasskeyAuthenticationRequest(PasskeyAuthenticationRequest request)
		{
			var formContent = new FormUrlEncodedContentBuilder()
				.ToString();

			return BuildClientAuthenticatedRequest(formContent, request, "/authentication/passkey/authenticate-by-passkey", UrlencodedContentType);
		}

		/// <summary>
		/// request.Passkey.Id is dereferenced directly, so a null Passkey throws
		/// NullReferenceException. A null Response instead hands null for its four fields to Add
		/// through ?.
		/// </summary>
		public Request PasskeyTokenRequest(PasskeyTokenRequest request)
		{
			var formContent = new FormUrlEncodedContentBuilder()
				.AddGrantType("passkey")
				.AddScope(request.Scope)
				.Add("passkey_id", request.Passkey.Id)
				.Add("raw_id", request.RawId)
				.Add("authenticator_data", request.Response?.AuthenticatorData)
				.Add("client_data_json", request.Response?.ClientDataJson)
				.Add("signature", request.Response?.Signature)
				.Add("user_handle", request.Response?.UserHandle)
				.ToString();

			return BuildClientAuthenticatedRequest(formContent, request, contentType: UrlencodedContentType);
		}

		/// <summary>
		/// Exactly one of AccessToken and RefreshToken must be set, and it becomes subject_token
		/// with the matching type URN. For example, AccessToken "x" with a null RefreshToken gives
		/// subject_token "x" typed as an access token. The requested token type is always an access
		/// token.
		/// </summary>
		public Request TokenExchangeRequest(TokenExchangeRequest request)
		{
			// Treats empty and null alike. Both missing raises ArgumentNullException named
			// "subject_token"; both present raises ArgumentException.
			void EnsureSingleSubjectToken(TokenExchangeRequest _)
			{
				var tokens = new[] { _.AccessToken, _.RefreshToken };
				if (tokens.All(string.IsNullOrEmpty))
				{
					throw new ArgumentNullException("subject_token");
				}
				if (tokens.Count(token => !string.IsNullOrEmpty(token)) > 1)
				{
					throw new ArgumentException("Only one subject token should be provided. Either AccessToken or RefreshToken.");
				}
			}

			EnsureSingleSubjectToken(request);

			// The client credentials are written into the form body here and again into the Basic
			// header by BuildClientAuthenticatedRequest, using the same precedence in both places.
			var formContent = new FormUrlEncodedContentBuilder()
				.Add("client_id", clientCredentials?.ClientId ?? request.ClientId)
				.Add("client_secret", clientCredentials?.ClientSecret ?? request.ClientSecret)
				.AddGrantType("urn:ietf:params:oauth:grant-type:token-exchange")
				.Add("requested_token_type", "urn:ietf:params:oauth:token-type:access_token")
				.Add("subject_token_type", !string.IsNullOrEmpty(request.AccessToken) ? "urn:ietf:params:oauth:token-type:access_token" : "urn:ietf:params:oauth:token-type:refresh_token")
				.Add("subject_token", !string.IsNullOrEmpty(request.AccessToken) ? request.AccessToken : request.RefreshToken)
				.AddScope(request.Scope)
				.ToString();

			return BuildClientAuthenticatedRequest(formContent, request, contentType: UrlencodedContentType);
		}

		/// <summary>
		/// Posts to /connect/revocation with the client credentials in both the body and the Basic
		/// header. Token and TokenTypeHint are not checked.
		/// </summary>
		public Request RevocationTokenRequest(RevocationTokenRequest request)
		{
			var formContent = new FormUrlEncodedContentBuilder()
				.Add("client_id", clientCredentials?.ClientId ?? request.ClientId)
				.Add("client_secret", clientCredentials?.ClientSecret ?? request.ClientSecret)
				.Add("token", request.Token)
				.Add("token_type_hint", request.TokenTypeHint)
				.ToString();

			return BuildClientAuthenticatedRequest(formContent, request, "/connect/revocation", UrlencodedContentType);
		}

		/// <summary>
		/// Static because it uses no client credentials: the caller's access token goes into a
		/// Bearer header, and no body is attached despite the form content type.
		/// </summary>
		public static Request GetUserInfoRequest(UserInfoRequest request)
		{
			return new Request("POST", new Uri("/connect/userinfo", UriKind.Relative))
				.WithAcceptHeader("application/json")
				.WithContentTypeHeader(UrlencodedContentType)
				.WithAuthorizationHeader($"Bearer {request.AccessToken}");
		}

		/// <summary>
		/// Sends the client secret as an API-key header. This reads clientCredentials without a
		/// null check, so it needs a factory built with credentials.
		/// </summary>
		public Request GetGrantsRequest(GetGrantsRequest request)
		{
			return new Request("GET", new Uri("/grants", UriKind.Relative))
				.WithAdditionalQueryParameter("userId", request.UserId)
				.WithAcceptHeader("application/json")
				.WithHeader("X-Kontur-Apikey", clientCredentials.ClientSecret);
		}

		/// <summary>
		/// Like GetGrantsRequest, this depends on constructor credentials for the API-key header;
		/// GrantId is inserted into the path as its string form.
		/// </summary>
		public Request RevokeGrantRequest(RevokeGrantRequest request)
		{
			return new Request("POST", new Uri($"/grants/{request.GrantId}/revoke", UriKind.Relative))
				.WithHeader("X-Kontur-Apikey", clientCredentials.ClientSecret);
		}

		/// <summary>
		/// Static and unauthenticated; it only asks for the discovery document as JSON.
		/// </summary>
		public static Request DiscoveryRequest(DiscoveryRequest request)
		{
			return new Request("GET", new Uri("/.well-known/openid-configuration", UriKind.Relative))
				.WithAcceptHeader("application/json");
		}

		/// <summary>
		/// Static and unauthenticated; it fetches the signing key set from the path under the
		/// discovery document.
		/// </summary>
		public static Request JwksRequest()
		{
			return new Request("GET", new Uri("/.well-known/openid-configuration/jwks", UriKind.Relative))
				.WithAcceptHeader("application/json");
		}

		/// <summary>
		/// Callers that omit uri post to /connect/token. Factory credentials win over the request's
		/// own, so a factory holding ("a", "b") with a request carrying ClientId "c" still
		/// authenticates as "a".
		/// </summary>
		private Request BuildClientAuthenticatedRequest(string formContent, ClientAuthenticatedRequest clientAuthenticatedRequest, string uri = "/connect/token", string contentType = "application/x-www-form-urlencoded")
		{
			var request = new Request("POST", new Uri(uri, UriKind.Relative))
				.WithAcceptHeader("application/json")
				.WithContentTypeHeader(contentType)
				.WithBasicAuthorizationHeader(
					clientCredentials?.ClientId ?? clientAuthenticatedRequest.ClientId,
					clientCredentials?.ClientSecret ?? clientAuthenticatedRequest.ClientSecret
				)
				.WithContent(formContent);

			// The With methods return a new Request, so the result is reassigned; a null, empty or
			// whitespace IpAddress leaves the header out.
			if (!string.IsNullOrWhiteSpace(clientAuthenticatedRequest.IpAddress))
			{
				request = request.WithHeader("X-Real-IP", clientAuthenticatedRequest.IpAddress);
			}

			return request;
		}
	}
}
