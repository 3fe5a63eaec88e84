using System;
using System.Collections.Generic;
using System.Net.Http;

namespace Talk.Platform.Client.Common.Requests.Multipart
{
    /// <summary>
    /// Represents a multipart/form-data request body builder, typically used for sending files and form data.
    /// </summary>
    public class MultipartFormDataRequest : ITalkRequestBuilder
    {
        private readonly List<MultipartChunk> _chunks = new List<MultipartChunk>();
        private readonly List<StreamMultipartChunk> _streamChunks = new List<StreamMultipartChunk>();

        /// <summary>
        /// Builds and returns a <see cref="MultipartFormDataContent"/> object from all added chunks.
        /// </summary>
        /// <returns>An <see cref="HttpContent"/> instance representing the full multipart form data.</returns>
        public HttpContent Build()
        {
            // A fresh GUID per Build gives each body its own boundary, for example sixteen dashes
            // followed by 32 hex digits, 48 characters in all.
            var content = new MultipartFormDataContent(boundary: $"{BoundaryPrefix}{Guid.NewGuid():N}");
            //For buffered entities
            foreach (var chunk in _chunks)
            {
                // Buffered chunks are always added before streamed ones, so part order follows
                // chunk kind, not insertion order.
                content.Add(chunk.Build());
            }
            // For streams
            foreach (var chunk in _streamChunks)
            {
                content.Add(chunk.Build());
            }

            return content;
        }

        /// <summary>
        /// Creates a new multipart request with a single chunk.
        /// </summary>
        /// <param name="name">The field name in the form.</param>
        /// <param name="fileName">The name of the file being uploaded.</param>
        /// <param name="content">The byte content of the file.</param>
        /// <param name="contentType">The MIME content type of the file (e.g., "image/png").</param>
        /// <returns>A new instance of <see cref="MultipartFormDataRequest"/> containing the specified chunk.</returns>
        public static MultipartFormDataRequest Create(
            string name, 
            string fileName, 
            byte[] content, 
            string contentType)
        {
            // The collection initializer adds to the readonly list created by the field
            // initializer; it does not replace the list.
            return new MultipartFormDataRequest
            {
                _chunks = { new MultipartChunk(name, fileName, content, contentType) }
            };
        }
        
        /// <summary>
        /// Streamed variant of Create; the stream is read when the content is sent, not when the
        /// request is built.
        /// </summary>
        public static MultipartFormDataRequest Create(
            string name,
            string fileName,
            System.IO.Stream content,
            string contentType)
        {
            return new MultipartFormDataRequest()
            {
                _streamChunks = { new StreamMultipartChunk(name, fileName, content, contentType) }
            };
        }
        
        /// <summary>
        /// Boundaries must not appear inside any part, and the random GUID suffix keeps a collision
        /// unlikely.
        /// </summary>
        private static readonly string BoundaryPrefix = new string('-', 16);
    }
}
