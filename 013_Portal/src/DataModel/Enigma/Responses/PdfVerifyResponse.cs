/*
 * PDF results extend ExtendedVerificationResult with a signature name and a byte range, so the
 * extended IsOk check applies to each of them.
 */
using System.Collections.Generic;

namespace Portal.DataModel.Enigma.Responses
{
    public class PdfVerifyResponse
    {
        public List<PdfVerificationResult> VerificationResults { get; set; }
    }

    public class PdfVerificationResult : ExtendedVerificationResult
    {
        public string SignatureName { get; set; }
        public int[] ByteRange { get; set; }
    }
}
