/*
 * Builds upload request bodies in one of three shapes: content only, fields only, or both as one
 * multipart body. It also maps an optional total length onto the Content-Range header.
 */
using System;
using System.Linq;
using System.Text;
using Drive2.Client.Core;
using Vostok.Clusterclient.Core.Model;

namespace Drive2.Client
{
    internal static class RequestExtensions
    {
        /// <summary>
        /// The upload-type query parameter names the shape that was sent. With null fields it is
        /// content, sent with the upload's MIME type. With null content it is fields, serialized as
        /// JSON. With both present it is multipart.
        /// </summary>
        public static Request WithContent<T>(this Request request, T fields, ContentToUpload contentToUpload)
        {
            if (fields == null)
            {
                return request
                    .WithContentTypeHeader(contentToUpload.MimeType)
                    .WithAdditionalQueryParameter("upload-type", "content")
                    .WithContent(
                        contentToUpload.Content);
            }

            if (contentToUpload == null)
            {
                return request
                    .WithContentTypeHeader("application/json")
                    .WithAdditionalQueryParameter("upload-type", "fields")
                    .WithContent(fields.ToJson());
            }

            // A new GUID boundary for each request makes it unlikely that the separator also
            // appears inside the JSON or the content bytes.
            var boundary = Guid.NewGuid().ToString();
            return request
                .WithContentTypeHeader("multipart/related; boundary=" + boundary)
                .WithAdditionalQueryParameter("upload-type", "multipart")
                .WithContent(MultipartContent(boundary));


            // Lays out two parts under multipart/related. The first is the JSON fields with
            // Content-ID model, and the second is the raw content with Content-ID content and its
            // own MIME type. Each part starts with --boundary and CRLF-separated headers, a blank
            // line comes before each body, and the whole ends with --boundary--. The Concat chain
            // copies everything into one new array.
            byte[] MultipartContent(string bound)
            {
                return Encoding.UTF8.GetBytes($"--{bound}\r\n")
                    .Concat(Encoding.UTF8.GetBytes("Content-Disposition: inline\r\n"))
                    .Concat(Encoding.UTF8.GetBytes("Content-Type: application/json\r\n"))
                    .Concat(Encoding.UTF8.GetBytes("Content-ID: model\r\n\r\n"))
                    .Concat(fields.ToJson())
                    .Concat(Encoding.UTF8.GetBytes($"\r\n--{bound}\r\n"))
                    .Concat(Encoding.UTF8.GetBytes("Content-Disposition: inline\r\n"))
                    .Concat(Encoding.UTF8.GetBytes($"Content-Type: {contentToUpload.MimeType}\r\n"))
                    .Concat(Encoding.UTF8.GetBytes("Content-ID: content\r\n\r\n"))
                    .Concat(contentToUpload.Content)
                    .Concat(Encoding.UTF8.GetBytes($"\r\n--{bound}--"))
                    .ToArray();
            }
        }

        /// <summary>
        /// With a length, for example from 0 to 99 of 1000, the header states the total in the HTTP
        /// form bytes 0-99/1000. A null length uses the overload that sends no total.
        /// </summary>
        public static Request WithContentRangeHeader(this Request request, long from, long to, long? length)
        {
            return  length != null
                ? request.WithContentRangeHeader(from, to, length.Value, "bytes")
                : request.WithContentRangeHeader(from, to, "bytes");
        }

    }
}
