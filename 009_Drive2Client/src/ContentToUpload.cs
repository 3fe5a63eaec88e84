/*
 * Holds bytes to upload with their MIME type. The constructor rejects a default segment and a
 * blank type, and the byte-array form wraps the whole array.
 */
using System;
using JetBrains.Annotations;

namespace Drive2.Client
{
    public class ContentToUpload
    {
        public ContentToUpload(ArraySegment<byte> content, [NotNull] string mimeType = "application/octet-stream")
        {
            // Only a default segment, whose array is null, is rejected; a segment over an empty
            // array is accepted.
            Content = content == default(ArraySegment<byte>) ? throw new ArgumentNullException(nameof(content)): content;
            ContentTypeValidator.Validate(mimeType);
            MimeType = mimeType;
        }

        public ContentToUpload(
            [NotNull] byte[] bytes, [NotNull] string mimeType = "application/octet-stream")
            : this(new ArraySegment<byte>(bytes), mimeType)
        {
        }

        public ArraySegment<byte> Content { get; }
        [NotNull] public string MimeType { get; }
    }
}
