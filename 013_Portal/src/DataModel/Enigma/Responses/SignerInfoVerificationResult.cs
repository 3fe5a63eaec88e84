using System;
using Portal.DataModel.Enigma.Common;

namespace Portal.DataModel.Enigma.Responses
{
    public class SignerInfoVerificationResult
    {
        public bool SignatureIsValid { get; set; }
        public CadesType CadesType { get; set; }
        public string CertificateThumbprint { get; set; }
        public CertificateVerificationResult CertificateVerificationResult { get; set; }
        public string HashAlgorithm { get; set; }
        public string HashEncryptionAlgorithm { get; set; }
        public byte[] ContentHash { get; set; }
        public byte[] HashFromSignature { get; set; }
        public DateTime? SignedTime { get; set; }
        public SignerInfo SignerInfo { get; set; }

        /// <summary>
        /// Результат проверки тайм-штампа.
        /// Если в полученной подписи присутствует только штамп подписи,
        /// то штамп (единственный) рассматривается как легитимный
        /// по критериям проверки таймштампа подписи.
        /// </summary>
        public TimestampVerificationResult SignatureTimestampVerificationResult { get; set; }

        /// <summary>
        /// Результат проверки тайм-штампа таблицы полных цепочек сертификатов.
        /// </summary>
        public TimestampVerificationResult X1TimestampVerificationResult { get; set; }

        /// <summary>
        /// Результат проверки тайм-штампа таблицы неполных цепочек сертификатов.
        /// </summary>
        public TimestampVerificationResult X2TimestampVerificationResult { get; set; }
    }
}
