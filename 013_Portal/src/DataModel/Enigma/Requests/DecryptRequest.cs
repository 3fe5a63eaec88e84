/*
 * Two ways to hand content to decryption through GetStreamContent. The byte variant wraps its
 * array in a new MemoryStream on every call, and the streaming variant returns the stored stream
 * itself.
 */
using System.IO;

namespace Portal.DataModel.Enigma.Requests
{
    public class DecryptRequest : DecryptRequestBase
    {
        public byte[] Content { get; set; }

        public override Stream GetStreamContent() => new MemoryStream(Content);
    }

    public abstract class DecryptRequestBase
    {
        public abstract Stream GetStreamContent();
    }

    public class DecryptStreamingRequest : DecryptRequestBase
    {
        public Stream ContentStream { get; set; }

        public override Stream GetStreamContent() => ContentStream;
    }
}
