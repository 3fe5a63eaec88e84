/*
 * Reads Vostok responses. It exposes the body as a Stream whether it is buffered or streamed, and
 * deserializes through an IContentSerializer while reporting failures as an Error instead of an
 * exception. It also classifies 4xx and 5xx codes as server-returned errors for
 * ClusterResultExtensions.
 */
using System;
using System.IO;

using Kontur.Api.Client.Errors;

using Vostok.Clusterclient.Core.Model;

namespace Kontur.Api.Client.Vostok.Extensions
{
    public static class ResponseExtensions
    {
        public static Stream GetContentStream(this Response response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            // Buffered content takes precedence over a live stream. A response with neither yields
            // Stream.Null, which reads zero bytes.
            if (response.HasContent)
            {
                return response.Content.ToMemoryStream();
            }

            if (response.HasStream)
            {
                return response.Stream;
            }

            return Stream.Null;
        }

        public static TValue ReadAs<TValue>(this Response response, IContentSerializer serializer)
        {
            if (!TryReadAs<TValue>(response, serializer, out var value, out var error))
            {
                // Turns the Error from TryReadAs into a ClientException with no inner exception.
                throw new ClientException(error, null);
            }

            return value;
        }

        public static bool TryReadAs<TValue>(
            this Response response,
            IContentSerializer serializer,
            out TValue value,
            out Error error)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }

            if (serializer == null)
            {
                throw new ArgumentNullException(nameof(serializer));
            }

            error = null;

            // A response with neither content nor stream skips deserialization and ends with
            // client:contentNotExists.
            if (response.HasContent || response.HasStream)
            {
                // Disposing the content stream closes response.Stream when the body was streamed,
                // so the body can be read only once.
                using (var contentStream = response.GetContentStream())
                {
                    try
                    {
                        var deserializedValue = serializer.Deserialize(contentStream, typeof(TValue));
                        // A null result, such as from a JSON null literal, is not treated as
                        // success and falls through to client:contentNotExists.
                        if (deserializedValue != null)
                        {
                            value = (TValue)deserializedValue;

                            return true;
                        }
                    }
                    catch (ClientException exception)
                    {
                        error = exception.Error;
                    }
                }
            }

            value = default(TValue);
            if (error == null)
            {
                error = new Error
                {
                    Code = "client:contentNotExists",
                    Message = "Content is not exists in the response"
                };
            }

            return false;
        }

        /// <summary>
        /// Informational, success and redirect codes all count as no error; only codes classed as
        /// client or server errors do.
        /// </summary>
        internal static bool HasErrorReturnedByServer(this Response response)
        {
            var code = response.Code;
            return code.IsClientError() || code.IsServerError();
        }
    }
}
