/*
 * Holds a list of VerificationResult. Each result has a pass flag, the signer thumbprint and
 * details, hash algorithm names and an optional signing time.
 */
using System.Collections.Generic;

namespace Portal.DataModel.Enigma.Responses
{
    public class ExtendedVerifySignatureResponse
    {
        public List<VerificationResult> VerificationResults { get; set; }
    }

    public class VerificationResult
    {
        public bool VerifyResult { get; set; }
        public string CertificateThumbprint { get; set; }
        public SignerInfo SignerInfo { get; set; }
        public string HashAlgorithm { get; set; }
        public string HashEncryptionAlgorithm { get; set; }
        public System.DateTime? SignedTime { get; set; }
    }
}
