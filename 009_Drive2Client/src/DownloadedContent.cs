/*
 * Holds downloaded bytes together with their ETag, MIME type and an optional content range. Both
 * constructors end in the segment-based one, which validates the content and MIME type.
 */
using System;
using System.Linq;

namespace Drive2.Client
{
    public class DownloadedContent
    {
        /// <summary>
        /// Default mime type as specified in RFC 2046, https://tools.ietf.org/html/rfc2046.
        /// </summary>
        public DownloadedContent(
            ArraySegment<byte> content,
            string eTag,
            string mimeType = "application/octet-stream",
            ContentRange range = null)
        {
            // A default ArraySegment has no backing array, so it is rejected as missing content;
            // an empty segment over a real array is still accepted.
            Content = content == default(ArraySegment<byte>) ? throw new ArgumentNullException(nameof(content)) : content;
            // The MIME type may be omitted but not passed as null; the ETag and the range may both
            // be null.
            MimeType = mimeType ?? throw new ArgumentNullException(nameof(mimeType));
            Range = range;
            ETag = eTag;
        }

        /// <summary>
        /// Default mime type as specified in RFC 2046, https://tools.ietf.org/html/rfc2046.
        /// </summary>
        public DownloadedContent(
            byte[] bytes,
            string eTag,
            string mimeType = "application/octet-stream",
            ContentRange range = null
        )
            : this(new ArraySegment<byte>(bytes), eTag, mimeType, range)
        {
        }

        public ArraySegment<byte> Content { get; }

        public ContentRange Range { get; }

        public string MimeType { get; }

        /// for lock (Concurrency)
        public string ETag { get; }

        /// <summary>
        /// Avoids a copy when the segment spans its whole array, returning that same array
        /// instance. For example, offset 0 and count 10 over a 10-byte array return the array
        /// itself, so later writes to it are visible through Content. Offset 2 and count 5 produce
        /// a new 5-byte copy.
        /// </summary>
        public byte[] ToArray() =>
            Content.Offset == 0 && Content.Count == Content.Array?.Length ? Content.Array : Content.ToArray<byte>();
    }
}
