/*
 * Inputs for raw signature verification: the signer by thumbprint or by certificate bytes, a
 * Base64 signature, a hash algorithm identifier and the content stream.
 */
using System.IO;

namespace Portal.DataModel.Enigma.Requests
{
    public class RawVerifyRequest
    {
        public string Thumbprint { get; set; }

        public byte[] Certificate { get; set; }

        /// <summary>
        /// Вместе с телом либо хэшом
        /// </summary>
        public string SignatureBase64 { get; set; }
        public bool Reverse { get; set; }
        public string HashAlgorithmIdentifier { get; set; }
        public Stream Content { get; set; }
    }
}
