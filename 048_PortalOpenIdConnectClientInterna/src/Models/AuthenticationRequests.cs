/*
 * Plain settable request models with no validation; the first seven inherit ClientId, ClientSecret
 * and IpAddress from ClientAuthenticatedRequest.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace Portal.OpenIdConnect.Client.Internal
{
	public class CertificateAuthenticationRequest : ClientAuthenticatedRequest
	{
		public X509Certificate2 PublicKey { get; set; }
		public bool Free { get; set; }
		/// <summary>
		/// Five requests here carry PartialFactorToken; GetPushAuthenticationRequest and
		/// PasskeyAuthenticationRequest do not.
		/// </summary>
		public string PartialFactorToken { get; set; }
	}

	public class EmailAuthenticationRequest : ClientAuthenticatedRequest
	{
		public string Login { get; set; }
		public string ChannelId { get; set; }
		public string TemplateId { get; set; }
		/// <summary>
		/// Nullable, so leaving it unset is distinct from a zero TimeSpan.
		/// </summary>
		public TimeSpan? Ttl { get; set; }
		public string UnconfirmedLogin { get; set; }
		public string UserId { get; set; }
		public string PartialFactorToken { get; set; }
		/// <summary>
		/// Null unless set; no empty dictionary is created.
		/// </summary>
		public Dictionary<string, string> SpamTemplateVariables { get; set; }
	}

	public class SmsAuthenticationRequest : ClientAuthenticatedRequest
	{
		public string Phone { get; set; }
		public bool Dry { get; set; }
		public string Template { get; set; }
		public string PartialFactorToken { get; set; }
	}

	public class CallAuthenticationRequest : ClientAuthenticatedRequest
	{
		public string Phone { get; set; }
		public bool Dry { get; set; }
		public string PartialFactorToken { get; set; }
	}

	public class SendPushAuthenticationRequest : ClientAuthenticatedRequest
	{
		/// <summary>
		/// Unlike EmailAuthenticationRequest.UserId, a Guid rather than a string.
		/// </summary>
		public Guid UserId { get; set; }
		public string ExternalClientId { get; set; }
		public string PartialFactorToken { get; set; }
	}

	public class GetPushAuthenticationRequest : ClientAuthenticatedRequest
	{
		public Guid PushId { get; set; }
	}

	/// <summary>
	/// Adds nothing to the base, so it carries only ClientId, ClientSecret and IpAddress.
	/// </summary>
	public class PasskeyAuthenticationRequest : ClientAuthenticatedRequest
	{
	}

	/// <summary>
	/// This and the next three do not derive from ClientAuthenticatedRequest, so they hold no
	/// client id, secret or IP.
	/// </summary>
	public class UserInfoRequest
	{
		public string AccessToken { get; set; }
	}

	public class GetGrantsRequest
	{
		public Guid UserId { get; set; }
	}

	public class RevokeGrantRequest
	{
		public string GrantId { get; set; }
	}

	public class DiscoveryRequest
	{
	}
}
