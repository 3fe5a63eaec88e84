/*
 * Shared encryption options plus a byte-array variant whose GetStreamContent wraps Content in a
 * fresh MemoryStream on every call. The base holds the zip flag and entry name, a default
 * algorithm OID, and certificates given by thumbprint or by raw content.
 */
using System.Collections.Generic;
using System.IO;

namespace Portal.DataModel.Enigma.Requests
{
    public class EncryptRequest : EncryptRequestBase
    {
        public byte[] Content { get; set; }

        public override Stream GetStreamContent() => new MemoryStream(Content);
    }

    public abstract class EncryptRequestBase
    {
        public abstract Stream GetStreamContent();

        public bool Zip { get; set; }

        public string ZipEntryName { get; set; }

        public string AlgorithmOid { get; set; } = "1.2.643.2.2.21";

        public ICollection<string> CertificateThumbprints { get; set; }

        public ICollection<byte[]> CertificateContents { get; set; }
    }
}
