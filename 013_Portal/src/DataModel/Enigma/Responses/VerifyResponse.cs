/*
 * Verification result types, plus IsOk rules that judge them against a required
 * CertificateValidationLevel. A response passes only when every one of its results passes. A
 * result passes when its signature is valid and its certificate check passes; CAdES results also
 * need timestamp checks chosen by their CadesType. The level and type comparisons use >=, so they
 * depend on the numeric order of CertificateValidationLevel and CadesType.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using Portal.DataModel.Enigma.Common;
using Portal.DataModel.Enigma.Requests;

namespace Portal.DataModel.Enigma.Responses
{
    public class CertificateVerificationResult
    {
        public CertificateValidationLevel LastPassedLevel { get; set; }
        public X509ChainStatusFlags? ChainStatus { get; set; }
        public PrivateKeyUsagePeriod PrivateKeyUsagePeriod { get; set; }
    }

    public class ExtendedVerifySignatureAndCertificatesResponse
    {
        public System.Collections.Generic.List<ExtendedVerificationResult> VerificationResults { get; set; }
    }

    public class ExtendedVerificationResult
    {
        public bool SignatureIsValid { get; set; }
        public string CertificateThumbprint { get; set; }
        public SignerInfo SignerInfo { get; set; }
        public string HashAlgorithm { get; set; }
        public string HashEncryptionAlgorithm { get; set; }
        public DateTime? SignedTime { get; set; }
        public CertificateVerificationResult CertificateVerificationResult { get; set; }
    }

    public class PrivateKeyUsagePeriod
    {
        public bool WasExpired { get; set; }
        public DateTime NotBefore { get; set; }
        public DateTime NotAfter { get; set; }
    }

    public class SignerInfo
    {
        public string Serial { get; set; }
        public DateTime NotAfter { get; set; }
        public DateTime NotBefore { get; set; }
        public System.Collections.Generic.Dictionary<string, string> Subject { get; set; }
        public System.Collections.Generic.Dictionary<string, string> Issuer { get; set; }
    }

    public static class VerifyResponseExtensions
    {
        /// <summary>
        /// TrueForAll returns true for an empty list, so a response with no results passes.
        /// </summary>
        public static bool IsOk(this CadesVerifyResponse response, CertificateValidationLevel level) =>
            response.VerificationResults.TrueForAll(r => r.IsOk(level));

        /// <summary>
        /// The cast selects the ExtendedVerificationResult overload for each PDF result.
        /// </summary>
        public static bool IsOk(this PdfVerifyResponse response, CertificateValidationLevel level) =>
            response.VerificationResults.TrueForAll(r => ((ExtendedVerificationResult)r).IsOk(level));

        public static bool IsOk(this SignerInfoVerificationResult result,
            CertificateValidationLevel level)
        {
            var isOk = result.SignatureIsValid && result.CertificateVerificationResult.IsOk(level);
            // Any CadesType ordered at or above CadesT needs a valid signature timestamp that
            // falls inside the signer certificate's validity period.
            if (result.CadesType >= CadesType.CadesT)
            {
                isOk = isOk && result.SignatureTimestampVerificationResult.IsOk(level);
                // The timestamp IsOk check runs first and fails whenever GenerationTime is null.
                // Because && short-circuits, Value is read only when a time is present.
                isOk = isOk && result.SignerInfo.CheckForValidPeriod(result.SignatureTimestampVerificationResult.GenerationTime.Value);
            }

            // X1 and X2 timestamps are checked only for their own pair of types, on top of any
            // signature timestamp check above.
            if (result.CadesType == CadesType.CadesXType1 || result.CadesType == CadesType.CadesXLongType1)
            {
                isOk = isOk && result.X1TimestampVerificationResult.IsOk(level);
                isOk = isOk && result.SignerInfo.CheckForValidPeriod(result.X1TimestampVerificationResult.GenerationTime.Value);
            }

            if (result.CadesType == CadesType.CadesXType2 || result.CadesType == CadesType.CadesXLongType2)
            {
                isOk = isOk && result.X2TimestampVerificationResult.IsOk(level);
                isOk = isOk && result.SignerInfo.CheckForValidPeriod(result.X2TimestampVerificationResult.GenerationTime.Value);
            }

            if (result.CadesType == CadesType.CadesA)
            {
                isOk = false; // реализован только базовый (Baseline-B) профиль, в котором не происходит необходимых для CadesA действий
            }

            return isOk;
        }

        /// <summary>
        /// A missing certificate result passes only when None is required. Otherwise the last
        /// passed level must reach the required level, and a key usage period, if present, must not
        /// be marked expired; a null period counts as unexpired.
        /// </summary>
        public static bool IsOk(this CertificateVerificationResult result, CertificateValidationLevel level) =>
            result == null
                ? level == CertificateValidationLevel.None
                : result.LastPassedLevel >= level && (result.PrivateKeyUsagePeriod == null || !result.PrivateKeyUsagePeriod.WasExpired);

        /// <summary>
        /// The property pattern also rejects a null result, and GenerationTime: { } demands a
        /// non-null time before the certificate check runs.
        /// </summary>
        public static bool IsOk(this TimestampVerificationResult result, CertificateValidationLevel level) =>
            result is
            {
                IntegrityIsValid: true,
                SignatureIsValid: true,
                GenerationTime: { } _,
                CertificateCanSignTimestamps: true,
            } && result.CertificateVerificationResult.IsOk(level);

        /// <summary>
        /// Bounds are inclusive, and all three values are converted to UTC first, so a timestamp
        /// exactly equal to NotAfter still passes. ToUniversalTime treats values of unspecified
        /// kind as local time.
        /// </summary>
        public static bool CheckForValidPeriod(this SignerInfo signerInfo, DateTime timestamp) => timestamp.ToUniversalTime() <= signerInfo.NotAfter.ToUniversalTime() && timestamp.ToUniversalTime() >= signerInfo.NotBefore.ToUniversalTime();

        public static bool IsOk(this ExtendedVerifySignatureAndCertificatesResponse response, CertificateValidationLevel level) =>
            response.VerificationResults.TrueForAll(r => r.IsOk(level));

        public static bool IsOk(this ExtendedVerificationResult result, CertificateValidationLevel level) =>
            result.SignatureIsValid && result.CertificateVerificationResult.IsOk(level);
    }

    public class VerifySignatureResponse
    {
        public bool VerifyResult { get; set; }
    }

    public class VerifyXmlSignatureResponse
    {
        public bool Verified { get; set; }
    }
}
