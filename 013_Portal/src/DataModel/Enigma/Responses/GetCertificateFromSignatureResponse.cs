/*
 * Returns the certificates taken from a signature as Base64 strings.
 */
namespace Portal.DataModel.Enigma.Responses
{
    public class GetCertificateFromSignatureResponse
    {
        public string[] Base64Certificates { get; set; }
    }
}
