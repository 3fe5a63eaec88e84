/*
 * Request models whose properties are all plain and settable; every class derives from
 * ClientAuthenticatedRequest except Passkey and PasskeyAssertion, which PasskeyTokenRequest nests.
 * Nothing here validates or fills defaults, so unset strings stay null.
 */
using System;

namespace Portal.OpenIdConnect.Client.Internal
{
	/// <summary>
	/// Same two fields as RevocationTokenRequest, Token and TokenTypeHint, and no Scope.
	/// </summary>
	public class IntrospectionRequest : ClientAuthenticatedRequest
	{
		public string Token { get; set; }
		public string TokenTypeHint { get; set; }
	}

	/// <summary>
	/// Only Scope beyond the base, so the base's client id and secret are its whole credential.
	/// </summary>
	public class ClientCredentialsTokenRequest : ClientAuthenticatedRequest
	{
		public string Scope { get; set; }
	}

	/// <summary>
	/// One of four requests here without Scope, along with IntrospectionRequest,
	/// DeviceCodeTokenRequest and RevocationTokenRequest.
	/// </summary>
	public class AuthorizationCodeTokenRequest : ClientAuthenticatedRequest
	{
		public string Code { get; set; }
		public string RedirectUri { get; set; }
		public string CodeVerifier { get; set; }
	}

	public class DeviceCodeTokenRequest : ClientAuthenticatedRequest
	{
		public string DeviceCode { get; set; }
	}

	public class DeviceAuthorizationRequest : ClientAuthenticatedRequest
	{
		public string Scope { get; set; }
	}

	public class RefreshTokenRequest : ClientAuthenticatedRequest
	{
		public string RefreshToken { get; set; }
		public string Scope { get; set; }
	}

	public class PasswordTokenRequest : ClientAuthenticatedRequest
	{
		public string Scope { get; set; }
		public string UserName { get; set; }
		public string Password { get; set; }
		public string PartialFactorToken { get; set; }
	}

	public class AuthSidTokenRequest : ClientAuthenticatedRequest
	{
		public string Scope { get; set; }
		public string AuthSid { get; set; }
	}

	public class CertificateTokenRequest : ClientAuthenticatedRequest
	{
		public string Scope { get; set; }
		/// <summary>
		/// Raw bytes, the only byte array among the credential fields here.
		/// </summary>
		public byte[] DecryptedKey { get; set; }
		public string Thumbprint { get; set; }
	}

	public class EmailTokenRequest : ClientAuthenticatedRequest
	{
		public string Scope { get; set; }
		public string Email { get; set; }
		public string Key { get; set; }
	}

	/// <summary>
	/// Same four fields as CallTokenRequest, so the two differ only by type.
	/// </summary>
	public class SmsTokenRequest : ClientAuthenticatedRequest
	{
		public string Scope { get; set; }
		public string Phone { get; set; }
		public string ConfirmationCode { get; set; }
		public string PartialFactorToken { get; set; }
	}

	public class CallTokenRequest : ClientAuthenticatedRequest
	{
		public string Scope { get; set; }
		public string Phone { get; set; }
		public string ConfirmationCode { get; set; }
		public string PartialFactorToken { get; set; }
	}

	public class TrustedTokenRequest : ClientAuthenticatedRequest
	{
		public string Scope { get; set; }
		public string Token { get; set; }
	}

	public class TotpTokenRequest : ClientAuthenticatedRequest
	{
		public string Scope { get; set; }
		/// <summary>
		/// A Guid, so it always has a value and cannot be left null.
		/// </summary>
		public Guid UserId { get; set; }
		public string Code { get; set; }
		public string PartialFactorToken { get; set; }
	}

	public class PasskeyTokenRequest : ClientAuthenticatedRequest
	{
		public string Scope { get; set; }
		/// <summary>
		/// Nested objects: Passkey holds only an Id, and Response holds the four strings of
		/// PasskeyAssertion; either may be null.
		/// </summary>
		public Passkey Passkey { get; set; }
		public string RawId { get; set; }
		public PasskeyAssertion Response { get; set; }
	}

	public class Passkey
	{
		public string Id { get; set; }
	}

	public class PasskeyAssertion
	{
		public string AuthenticatorData { get; set; }
		public string ClientDataJson { get; set; }
		public string Signature { get; set; }
		public string UserHandle { get; set; }
	}

	/// <summary>
	/// Exactly one of AccessToken and RefreshToken is the subject token.
	/// </summary>
	public class TokenExchangeRequest : ClientAuthenticatedRequest
	{
		public string Scope { get; set; }
		public string AccessToken { get; set; }
		public string RefreshToken { get; set; }
	}

	public class RevocationTokenRequest : ClientAuthenticatedRequest
	{
		public string Token { get; set; }
		public string TokenTypeHint { get; set; }
	}
}
