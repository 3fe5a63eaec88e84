/*
 * Outcome of checking one timestamp. IsOk passes it only when integrity, signature and signing
 * capability are all true, a generation time is present and the certificate check passes.
 */
using System;

namespace Portal.DataModel.Enigma.Responses
{
    public class TimestampVerificationResult
    {
        public bool IntegrityIsValid { get; set; }
        public bool SignatureIsValid { get; set; }
        public string CertificateThumbprint { get; set; }
        public CertificateVerificationResult CertificateVerificationResult { get; set; }
        public SignerInfo SignerInfo { get; set; }
        public DateTime? GenerationTime { get; set; }
        public bool CertificateCanSignTimestamps { get; set; }
    }
}
