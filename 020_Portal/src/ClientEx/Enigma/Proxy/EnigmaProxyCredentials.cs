/*
 * Carries an API key and an optional thumbprint as network credentials. The explicit ICredentials
 * implementation returns this same object for any URI and scheme, so the authentication module
 * receives the key and thumbprint intact.
 */
using System.Net;

namespace Portal.ClientEx.Enigma.Proxy
{
    public class EnigmaProxyCredentials :  NetworkCredential, ICredentials
    {

        /// <summary>
        /// With no thumbprint given, it is empty, so no thumbprint header is added.
        /// </summary>
        public EnigmaProxyCredentials(string apiKey)
        : this(apiKey, string.Empty)
        {
        }

        public EnigmaProxyCredentials(string apiKey, string thumbprint)
        {
            this.ApiKey = apiKey;
            this.Thumbprint = thumbprint;
        }

        internal string ApiKey { get; }
        internal string Thumbprint { get; }

        NetworkCredential ICredentials.GetCredential(System.Uri uri, string authType)
        {
            return this;
        }
    }
}
