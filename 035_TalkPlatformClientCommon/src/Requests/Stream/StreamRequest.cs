using Talk.Platform.Client.Common.Requests;

namespace Talk.Platform.Client.Common.Requests.Stream
{
    using System.IO;
    using System.Net.Http;
    using System.Net.Http.Headers;

    /// <summary>
    /// Represents a request that streams a file to the server without buffering.
    /// </summary>
    public class StreamRequest : ITalkRequestBuilder
    {
        private Stream _stream;
        private string _contentType;
        private long? _contentLength;

        /// <summary>
        /// Builds the HTTP content that wraps the stream.
        /// </summary>
        /// <returns>A <see cref="StreamContent"/> with the content type and length headers set.</returns>
        public HttpContent Build()
        {
            // StreamContent reads from the stream's current position and disposing the content
            // disposes the stream, so the caller must not reuse it after the request is sent.
            var content = new StreamContent(_stream);

            if (_contentType != null)
            {
                // Parse throws FormatException on a malformed media type, so a bad type fails here
                // rather than at send time.
                content.Headers.ContentType = MediaTypeHeaderValue.Parse(_contentType);
            }

            // Assigning null leaves the length unknown, so the body is sent chunked instead of
            // with a Content-Length header.
            content.Headers.ContentLength = _contentLength;

            return content;
        }

        /// <summary>
        /// Creates a new instance of the <see cref="StreamRequest"/> class for sending a file as a stream.
        /// </summary>
        /// <param name="stream">The file stream containing the data to upload.</param>
        /// <param name="contentType">The MIME content type of the file (e.g., "image/png"), if known.</param>
        /// <param name="contentLength">The size of the file in bytes, if known.</param>
        /// <returns>A configured <see cref="StreamRequest"/> instance ready for upload.</returns>
        public static StreamRequest Create(Stream stream, string contentType, long? contentLength)
        {
            // No argument is checked here; a null stream only fails once Build runs.
            return new StreamRequest
            {
                _stream = stream,
                _contentType = contentType,
                _contentLength = contentLength
            };
        }
    }
}
