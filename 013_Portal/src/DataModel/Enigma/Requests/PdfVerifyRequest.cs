/*
 * PDF verification inputs, given by document URL or by stream, both inheriting the base validation
 * level and time.
 */
using System.IO;

namespace Portal.DataModel.Enigma.Requests
{
    public class PdfVerifyDriveRequest : VerifySignatureRequestBase
    {
        public string DocumentUrl { get; set; }
    }

    public class PdfVerifyRequest : VerifySignatureRequestBase
    {
        public Stream PdfStream { get; set; }
    }
}
