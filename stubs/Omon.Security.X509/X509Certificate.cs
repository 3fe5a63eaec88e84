// Stand-in for Omon.Security.X509.X509Certificate: a certificate parsed from its DER bytes.
using System.Security.Cryptography.X509Certificates;

namespace Omon.Security.X509;

public class X509Certificate
{
    /// <summary>
    /// Parses the bytes at once, so malformed input throws a CryptographicException here.
    /// </summary>
    public X509Certificate(byte[] data)
    {
        using var certificate = X509CertificateLoader.LoadCertificate(data);
        RawData = certificate.RawData;
    }

    public byte[] RawData { get; }
}
