/*
 * Lets a DocumentAndContentStream be deconstructed into a document and a stream, so it can be used
 * as `var (document, stream) = result;`.
 */
using System.IO;
using Drive2.ServiceModel;

namespace Drive2.Client
{
    public static class DocumentAndContentStreamExtensions
    {
        public static void Deconstruct(
            this DocumentAndContentStream documentAndContentStream, out Document document, out Stream contentStream)
        {
            document = documentAndContentStream.Document;
            contentStream = documentAndContentStream.ContentStream;
        }
    }
}
