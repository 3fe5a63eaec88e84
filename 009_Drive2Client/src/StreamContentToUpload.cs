/*
 * Pairs a stream to upload with its MIME type, which defaults to application/octet-stream. A null
 * stream, or a MIME type explicitly passed as null, throws at construction.
 */
using System;
using System.IO;
using JetBrains.Annotations;

namespace Drive2.Client
{
    public class StreamContentToUpload
    {
        public StreamContentToUpload([NotNull] Stream content, [NotNull] string mimeType = "application/octet-stream")
        {
            Content = content ?? throw new ArgumentNullException(nameof(content));
            MimeType = mimeType ?? throw new ArgumentNullException(nameof(mimeType));
        }

        [NotNull]
        public Stream Content { get; }

        [NotNull]
        public string MimeType { get; }
    }
}
