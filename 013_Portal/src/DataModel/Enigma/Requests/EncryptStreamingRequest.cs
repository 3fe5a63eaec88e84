/*
 * Encryption request whose content is a caller-supplied stream, returned as is by
 * GetStreamContent.
 */
using System.IO;

namespace Portal.DataModel.Enigma.Requests
{
    public class EncryptStreamingRequest : EncryptRequestBase
    {
        public Stream ContentStream { get; set; }

        public override Stream GetStreamContent() => ContentStream;
    }
}
