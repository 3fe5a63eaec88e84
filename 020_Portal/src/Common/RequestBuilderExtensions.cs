/*
 * Adds a JSON body, or an optional body or header, to a RequestBuilder, leaving the builder
 * unchanged when the value is absent.
 */
using System;
using System.Text;
using Portal.ClientEx.Common.ClusterClient;

namespace Portal.Common
{
    internal static class RequestBuilderExtensions
    {
        public static RequestBuilder SetBody<T>(this RequestBuilder builder, T entity)
        {
            // The Content-Type names JSON with the UTF-8 charset, which is the encoding used for
            // the serialized string below.
            builder.AppendHeader("Content-Type", ContentTypeNames.Json + "; charset=" + Encoding.UTF8.BodyName);
            return builder.SetBody(JsonSerializer.Instance.Serialize(entity), Encoding.UTF8);
        }

        public static RequestBuilder SetBodyIfNotNullOrEmpty(this RequestBuilder builder, string value)
        {
            return string.IsNullOrEmpty(value) ? builder : builder.SetBody(value, Encoding.UTF8);
        }

        public static RequestBuilder SetBodyIfNotNullOrEmpty(this RequestBuilder builder, byte[] value)
        {
            // Only null is skipped; an empty byte array is still set as the body.
            return value == null ? builder : builder.SetBody(value);
        }

        public static RequestBuilder SetHeaderIfNotNullOrEmpty(this RequestBuilder builder, string key, string value)
        {
            return string.IsNullOrEmpty(value) ? builder : builder.AppendHeader(key, value);
        }
    }
}
