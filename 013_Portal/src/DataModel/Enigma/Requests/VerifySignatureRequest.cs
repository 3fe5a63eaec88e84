/*
 * Request shapes for signature verification. Classes deriving from VerifySignatureRequestBase
 * carry a validation level, Verified by default, and an optional verification time. The Extended
 * classes reset that level to Valid in their constructors. The remaining classes name the
 * certificate by thumbprint or carry only their inputs.
 */
using System.IO;

namespace Portal.DataModel.Enigma.Requests
{
    public class ExtendedVerifyAttachedSignatureRequest : VerifySignatureRequestBase
    {
        /// <summary>
        /// Runs after the base property initializer, so Valid replaces the inherited Verified
        /// default; an object initializer can still set any level afterwards.
        /// </summary>
        public ExtendedVerifyAttachedSignatureRequest()
        {
            CertificateValidationLevel = CertificateValidationLevel.Valid;
        }

        public Stream SignedContent { get; set; }
    }

    public class ExtendedVerifySignatureRequest : VerifySignatureRequestBase
    {
        public ExtendedVerifySignatureRequest()
        {
            CertificateValidationLevel = CertificateValidationLevel.Valid;
        }

        public byte[] Signature { get; set; }
        public Stream Content { get; set; }
    }

    public class ExtendedVerifySignatureUsingDriveRequest : VerifySignatureRequestBase
    {
        public ExtendedVerifySignatureUsingDriveRequest()
        {
            CertificateValidationLevel = CertificateValidationLevel.Valid;
        }

        public string ContentUrl { get; set; }
        public string SignatureUrl { get; set; }
    }

    public class VerifySignatureRequestBase
    {
        public CertificateValidationLevel CertificateValidationLevel { get; set; } = CertificateValidationLevel.Verified;
        public System.DateTime? VerificationTime { get; set; }
    }

    public class VerifyAttachedSignatureRequest
    {
        public byte[] SignedContent { get; set; }
        public string Thumbprint { get; set; }
    }

    public class VerifyAttachedSignatureWithStreamRequest
    {
        public Stream SignedContent { get; set; }
        public string Thumbprint { get; set; }
    }

    public class VerifyDocumentDriveRequest
    {
        public string DocumentUrl { get; set; }
    }

    /// <summary>
    /// Not derived from VerifySignatureRequestBase, so it carries no validation level or
    /// verification time.
    /// </summary>
    public class VerifySignatureByHashesRequestBase
    {
        public byte[] Signature { get; set; }
        public System.Collections.Generic.IDictionary<string, byte[]> Hashes { get; set; }
    }

    public class VerifySignatureRequest
    {
        public byte[] Signature { get; set; }
        public byte[] Content { get; set; }
        public string Thumbprint { get; set; }
    }

    /// <summary>
    /// Adds a thumbprint to the content and signature URLs held by its base.
    /// </summary>
    public class VerifySignatureUsingDriveRequest : VerifySignatureUsingDriveRequestBase
    {
        public string Thumbprint { get; set; }
    }

    public class VerifySignatureUsingDriveRequestBase
    {
        public string SignatureUrl { get; set; }
        public string ContentUrl { get; set; }
    }

    /// <summary>
    /// Stream counterpart of VerifySignatureRequest, with the same thumbprint.
    /// </summary>
    public class VerifySignatureWithStreamsRequest
    {
        public Stream Signature { get; set; }
        public Stream Content { get; set; }
        public string Thumbprint { get; set; }
    }

    public class VerifyXmlSignatureUsingDriveRequest
    {
        public string XmlDocumentUrl { get; set; }
    }
}
