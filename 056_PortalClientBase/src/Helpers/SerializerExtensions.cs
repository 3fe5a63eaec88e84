/*
 * Helper extensions over a content serializer: one gives a typed deserialize, and the other
 * attaches a serialized body to a request while respecting bodiless methods.
 */
using System.IO;
using Kontur.Api.Client.Vostok.Extensions;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Client.Base.Helpers
{
    internal static class SerializerExtensions
    {
        /// <summary>
        /// The cast throws if the serializer returns an object not assignable to T.
        /// </summary>
        public static T Deserialize<T>(this IContentSerializer serializer, Stream stream) =>
            (T)serializer.Deserialize(stream, typeof(T));

        public static Request FillRequestBody(this IContentSerializer serializer, Request request, object content)
        {
            // GET and HEAD come back unchanged even when content is given.
            if (request.Method == "GET" || request.Method == "HEAD")
                return request;

            return content != null
                ? request.WithContent(serializer, content)
                : request.WithContent(Content.Empty).WithContentTypeHeader(serializer.ContentType);
        }
    }
}
