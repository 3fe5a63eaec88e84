/*
 * Options for signing a content stream: the certificate thumbprint, attached or detached output, a
 * certificate chain that excludes the root by default, and validation level Valid by default.
 */
using System.IO;
using System.Security.Cryptography.X509Certificates;

namespace Portal.DataModel.Enigma.Requests
{
    public class SignRequest
    {
        public Stream Content { get; set; }
        public string Thumbprint { get; set; }
        public bool IsAttached { get; set; }
        public X509IncludeOption IncludeOptions { get; set; } = X509IncludeOption.ExcludeRoot;
        public CertificateValidationLevel CertificateValidationLevel { get; set; } = CertificateValidationLevel.Valid;
    }
}
