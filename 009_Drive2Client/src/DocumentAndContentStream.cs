/*
 * Pairs a document with a stream of its content. Neither value is checked, so either may be null.
 */
using System.IO;

namespace Drive2.Client
{
    public class DocumentAndContentStream
    {
        public DocumentAndContentStream(ServiceModel.Document document, Stream contentStream)
        {
            ContentStream = contentStream;
            Document = document;
        }

        public ServiceModel.Document Document { get; }
        public Stream ContentStream { get; }
    }
}
