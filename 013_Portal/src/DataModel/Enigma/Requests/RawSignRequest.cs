/*
 * Requests for a raw signature over either a ready hash or a content stream. Each carries a
 * thumbprint, a hash algorithm identifier and a validation level that defaults to Valid.
 */
using System.IO;
using Kontur.Binary;

namespace Portal.DataModel.Enigma.Requests
{
    public class RawSignHashRequest
    {
        public RawSignHashRequest(byte[] hash)
        {
            // Byte hashes are turned into a string by HexConverter, so ContentHash is stored as
            // text whichever constructor is used and cannot change afterwards.
            ContentHash = HexConverter.ToString(hash);
        }

        /// <summary>
        /// Производит подпись хэша
        /// </summary>
        public RawSignHashRequest(string hash)
        {
            ContentHash = hash;
        }

        public string ContentHash { get; private set; }

        public string Thumbprint { get; set; }
        public string HashAlgorithmIdentifier { get; set; }
        public CertificateValidationLevel CertificateValidationLevel { get; set; } = CertificateValidationLevel.Valid;
    }

    public class RawSignRequest
    {
        public Stream Content { get; set; }
        public string Thumbprint { get; set; }
        public string HashAlgorithmIdentifier { get; set; }
        public CertificateValidationLevel CertificateValidationLevel { get; set; } = CertificateValidationLevel.Valid;
    }
}
