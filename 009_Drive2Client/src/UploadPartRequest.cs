/*
 * Describes one part of a chunked upload: the upload id, the byte range the part covers, and the
 * bytes themselves.
 */
using System;
using JetBrains.Annotations;

namespace Drive2.Client
{
    public class UploadPartRequest
    {
        public UploadPartRequest([NotNull] string uploadId, [NotNull] ContentRange contentRange, ArraySegment<byte> content)
        {
            UploadIdValidator.Validate(uploadId);

            UploadId = uploadId;
            ContentRange = contentRange ?? throw new ArgumentNullException(nameof(contentRange));
            // A default ArraySegment, which has no backing array, is rejected. An empty segment
            // over a real array passes. In the byte[] overload a null array makes the ArraySegment
            // constructor throw before this check runs.
            Content = content != default ? content : throw new ArgumentNullException(nameof(content));
        }

        public UploadPartRequest([NotNull] string uploadId, [NotNull] ContentRange contentRange, [NotNull] byte[] content)
            : this(uploadId, contentRange, new ArraySegment<byte>(content))
        {
        }

        [NotNull]
        public string UploadId { get; }
        public ArraySegment<byte> Content { get; }
        [NotNull]
        public ContentRange ContentRange { get; }
    }
}
