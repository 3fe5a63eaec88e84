/*
 * Serializes a value into an in-memory buffer and attaches it to a Vostok request as the body,
 * with Content-Type taken from the serializer. The generic overload passes the compile-time type
 * TValue, and the other takes an explicit Type. A null value is rejected, so an empty body cannot
 * be produced this way.
 */
using System;
using System.IO;
using System.Net.Http.Headers;

using Vostok.Clusterclient.Core.Model;

namespace Kontur.Api.Client.Vostok.Extensions
{
    public static class RequestExtensions
    {
        public static Request WithContent<TValue>(
            this Request request,
            IContentSerializer serializer,
            TValue value)
        {
            // Passes typeof(TValue), the compile-time type, rather than value.GetType().
            return WithContent(request, typeof(TValue), serializer, value);
        }

        public static Request WithContent(
            this Request request,
            Type valueType,
            IContentSerializer serializer,
            object value)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            if (valueType == null)
            {
                throw new ArgumentNullException(nameof(valueType));
            }

            if (serializer == null)
            {
                throw new ArgumentNullException(nameof(serializer));
            }

            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            var memoryStream = new MemoryStream();
            // This relies on the serializer leaving memoryStream open; JsonContentSerializer does
            // so through leaveOpen.
            serializer.Serialize(memoryStream, valueType, value);

            // GetBuffer returns the backing array without copying, and it is usually larger than
            // the data. The segment is cut to Length, so 10 written bytes in a 256-byte array send
            // only 10 bytes.
            var bufferSegment = new ArraySegment<byte>(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
            return request
                .WithContent(bufferSegment)
                .WithContentTypeHeader(serializer.ContentType);
        }
    }
}
