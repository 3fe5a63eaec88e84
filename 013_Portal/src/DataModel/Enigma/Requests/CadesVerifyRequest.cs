/*
 * Four CAdES verification inputs, all inheriting the validation level and optional time from
 * VerifySignatureRequestBase. They are an attached signature stream, content and signature URLs,
 * signature bytes with string-keyed hashes, or signature bytes with a content stream.
 */
using System.Collections.Generic;
using System.IO;

namespace Portal.DataModel.Enigma.Requests
{
    public class CadesVerifyAttachedRequest : VerifySignatureRequestBase
    {
        public Stream SignedContent { get; set; }
    }

    public class CadesVerifyDriveRequest : VerifySignatureRequestBase
    {
        public string ContentUrl { get; set; }
        public string SignatureUrl { get; set; }
    }

    public class CadesVerifyHashesRequest : VerifySignatureRequestBase
    {
        public byte[] Signature { get; set; }
        public IDictionary<string, byte[]> Hashes { get; set; }
    }

    public class CadesVerifyRequest : VerifySignatureRequestBase
    {
        public byte[] Signature { get; set; }
        public Stream Content { get; set; }
    }
}
