/*
 * Owns a response body stream together with its content type, length, encoding and file name. The
 * stream must be given at construction; once Dispose runs, the Stream getter throws
 * ObjectDisposedException, while the metadata stays readable.
 */
using System;
using System.IO;

namespace Kontur.Api.Client
{
    public class ClientStreamResponse : IDisposable
    {
        private readonly Stream stream;

        private bool disposed;

        public ClientStreamResponse(
            Stream stream,
            string contentType = null,
            long? contentLength = null,
            string contentEncoding = null,
            string fileName = null)
        {
            this.stream = stream ?? throw new ArgumentNullException(nameof(stream));

            ContentType = contentType;
            ContentLength = contentLength;
            ContentEncoding = contentEncoding;
            FileName = fileName;
        }

        public string ContentType { get; }

        public string ContentEncoding { get; }

        public long? ContentLength { get; }

        public string FileName { get; }

        public Stream Stream
        {
            get
            {
                if (disposed)
                {
                    throw new ObjectDisposedException(nameof(ClientStreamResponse));
                }

                return stream;
            }
        }

        public void Dispose()
        {
            if (!disposed)
            {
                // The flag is set before the stream is disposed, so later Dispose calls do nothing
                // even if the stream's own Dispose throws.
                disposed = true;
                stream.Dispose();
            }
        }
    }
}
