/*
 * Answers proxy authentication challenges for Enigma credentials by adding an API-key header, plus
 * a thumbprint header when one is set, to the outgoing request. It returns an authorization token
 * made of the key and the thumbprint joined by a semicolon. Other credential types get null,
 * leaving them to other registered modules. Preauthentication is never done.
 */
using System.Net;

namespace Portal.ClientEx.Enigma.Proxy.Internal
{
    internal class EnigmaAuthenticationModule : IAuthenticationModule
    {
        public Authorization Authenticate(string challenge, WebRequest request, ICredentials credentials)
        {
            if (credentials is EnigmaProxyCredentials enigmaCredential)
            {
                request.Headers.Add("Proxy-X-Kontur-Apikey", enigmaCredential.ApiKey);
                if (!string.IsNullOrEmpty(enigmaCredential.Thumbprint))
                    request.Headers.Add("Proxy-CertificateThumbprint", enigmaCredential.Thumbprint);
                // For example, key K with an empty thumbprint gives the token "K;".
                string token = enigmaCredential.ApiKey + ";" + enigmaCredential.Thumbprint; 
                return new Authorization(token);
            }

            return null;
        }

        public Authorization PreAuthenticate(WebRequest request, ICredentials credentials)
        {
            return null;
        }

        public bool CanPreAuthenticate { get; } = false;
        public string AuthenticationType { get; } = "EnigmaAuthentication";
    }
}
