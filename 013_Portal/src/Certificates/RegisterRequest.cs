/*
 * Registers one certificate from its thumbprint, raw bytes and initial requisites.
 */
using Portal.Common;

namespace Portal.Certificates
{
    public class RegisterRequest
    {
        public string Thumbprint { get; set; }
        public byte[] RawData { get; set; }
        public RequisitesBase Requisites { get; set; }
    }
}
