/*
 * Holds internal string constants: an authentication type name and two proxy header names, one for
 * an API key and one for a certificate thumbprint.
 */
namespace Portal.ClientEx.Enigma.Proxy.Internal {
	internal static class Constant {
		public const string EnigmaAuthenticationType = "EnigmaAuthentication";
		public const string ProxyApiKey = "Proxy-X-Kontur-Apikey";
		public const string CertificateThumbprintHeader = "Proxy-CertificateThumbprint";
	}
}
