using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Portal.Certificates;

namespace Portal.Common.Certificates.Utilities
{
    /// <summary>
    /// Builds a registration request (thumbprint and DER bytes) from a certificate; false when the
    /// certificate is missing or unreadable.
    /// </summary>
    internal static class RegisterRequestBuilder
    {
        public static bool TryCreateRegisterRequest(X509Certificate2 cert, out RegisterRequest request)
        {
            request = null;
            if (cert == null)
                return false;
            try
            {
                request = new RegisterRequest { Thumbprint = cert.Thumbprint, RawData = cert.RawData };
                return !string.IsNullOrEmpty(request.Thumbprint) && request.RawData?.Length > 0;
            }
            catch (CryptographicException)
            {
                request = null;
                return false;
            }
        }
    }
}
