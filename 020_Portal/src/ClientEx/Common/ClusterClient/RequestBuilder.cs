/*
 * Builds an immutable Vostok Request step by step. Header and body methods replace the stored
 * request with a modified copy and return the builder for chaining. Query parameters are kept in a
 * separate URL builder and reach the request only when Build sets the URL, so Build must follow
 * all AppendToQuery calls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Vostok.Clusterclient.Core.Model;

namespace Portal.ClientEx.Common.ClusterClient
{
    internal class RequestBuilder
    {
        private readonly RequestUrlBuilder urlBuilder;
        private Request request;

        public RequestBuilder(string method, string uri = "", byte[] body = null)
        {
            urlBuilder = new RequestUrlBuilder(uri);
            // Relative URIs are accepted, so the default empty string yields an empty relative
            // URI.
            request = new Request(method, new Uri(uri, UriKind.RelativeOrAbsolute));
            if (body != null)
            {
                request = request.WithContent(body);
            }
        }

        public static RequestBuilder StartNew(string method, string uri = "")
        {
            return new RequestBuilder(method, uri);
        }

        public Request Build()
        {
            request = request.WithUrl(urlBuilder.Build());
            return request;
        }

        public RequestBuilder AppendToQuery<T>(string name, T value)
        {
            urlBuilder.AppendToQuery(name, value);
            return this;
        }

        /// <summary>
        /// A null sequence adds nothing, and each element becomes its own pair under the same name.
        /// </summary>
        public RequestBuilder AppendToQueryMany<T>(string name, IEnumerable<T> values)
        {
            if (values == null)
                return this;

            foreach (var containerId in values)
                urlBuilder.AppendToQuery(name, containerId);
            return this;
        }

        public RequestBuilder AppendAcceptHeader(string value)
        {
            request = request.WithAcceptHeader(value);
            return this;
        }

        public RequestBuilder AppendHeader(string name, string value)
        {
            request = request.WithHeader(name, value);
            return this;
        }

        /// <summary>
        /// A content type that was set earlier is kept; octet-stream is used only when none exists.
        /// </summary>
        public RequestBuilder SetBody(byte[] entity)
        {
            request = request.WithContentTypeHeader(request.Headers?.ContentType ?? ContentTypeNames.OctetStream)
                .WithContent(entity);

            return this;
        }

        public RequestBuilder SetBody(string entity)
        {
            return SetBody(entity, Encoding.UTF8);
        }

        public RequestBuilder SetBody(string entity, Encoding encoding)
        {
            // The charset comes from encoding.BodyName: UTF-8 gives "text/plain; charset=utf-8"
            // unless a content type is already set.
            request = request.WithContentTypeHeader(request.Headers?.ContentType ?? ContentTypeNames.PlainText + "; charset=" + encoding.BodyName)
                .WithContent(entity, encoding);

            return this;
        }
    }
}
