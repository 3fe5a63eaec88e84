/*
 * Turns a response body into a typed object with Newtonsoft.Json, reading either the buffered
 * content or the response stream, and builds an HttpResultError from an error body.
 * ParseErrorFromContentAsync reuses ParseFromContentAsync. On the stream path, the whole stream is
 * copied into memory before it is decoded as UTF-8.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Vostok.Clusterclient.Core.Model;
using Vostok.Commons.Collections;

namespace Normativ.PublicApi.Client.Core.CoreClient
{
    internal static class ResponseExtensions
    {
        public static async Task<T> ParseFromContentAsync<T>(this Response response, CancellationToken cancellationToken)
        {
            if (!response.HasStream)
            {
                return JsonConvert.DeserializeObject<T>(response.Content.ToString());
            }

            var memoryStream = await ReadFromResponseStream(response, cancellationToken).ConfigureAwait(false);

            // GetBuffer returns the whole internal buffer, which is usually larger than the data
            // written, so only the first Length bytes are decoded.
            return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(memoryStream.GetBuffer(), 0, (int) memoryStream.Length));
        }

        public static async Task<HttpResultError> ParseErrorFromContentAsync(this Response response, CancellationToken cancellationToken)
        {
            var errorResponse = await ParseFromContentAsync<ErrorResponse>(response, cancellationToken).ConfigureAwait(false);

            // If the body deserializes to null, Message is null, but the status code is still
            // kept.
            return new HttpResultError(response.Code, errorResponse?.Message);
        }

        private static async Task<MemoryStream> ReadFromResponseStream(this Response response, CancellationToken cancellationToken)
        {
            var memoryStream = new MemoryStream();

            // Reads in 16384-byte chunks into a pooled buffer, which is returned to the pool when
            // the using block disposes it; a zero-byte read marks the end of the stream.
            using (BufferPool.Default.Rent(16384, out var buffer))
            {
                while (true)
                {
                    var bytesCopied = await response.Stream.ReadAsync(buffer, 0, buffer.Length, cancellationToken).ConfigureAwait(false);
                    if (bytesCopied == 0) break;

                    await memoryStream.WriteAsync(buffer, 0, bytesCopied, cancellationToken).ConfigureAwait(false);
                }
            }

            return memoryStream;
        }
    }
}
