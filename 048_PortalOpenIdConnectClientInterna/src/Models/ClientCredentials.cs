/*
 * A client id and secret pair as plain settable strings, unchecked.
 */
namespace Portal.OpenIdConnect.Client.Internal
{
	public class ClientCredentials
	{
		public string ClientId { get; set; }
		public string ClientSecret { get; set; }
	}
}
