namespace Portal.OpenIdConnect.Client.Internal
{
	/// <summary>
	/// ClientId and ClientSecret are used only when the RequestFactory has no credentials of its own.
	/// </summary>
	public abstract class ClientAuthenticatedRequest
	{
		public string ClientId { get; set; }
		public string ClientSecret { get; set; }
		public string IpAddress { get; set; }
	}
}
