/*
 * Describes one certificate by issuer name, serial number and Base64 encoding.
 */
namespace Portal.DataModel.Enigma.Responses
{
    public class CertificatesFromEnvelopedCms
    {
        public string IssuerName { get; set; }
        public string SerialNumber { get; set; }
        public string CertificateBase64String { get; set; }
    }
}
