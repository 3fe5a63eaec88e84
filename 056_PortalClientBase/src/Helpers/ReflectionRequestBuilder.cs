/*
 * Builds an HTTP request from a plain object by reading attributes on its properties.
 * Path-attributed values replace {name} placeholders in the URL prefix, and query-attributed
 * values are appended as query parameters. Header-attributed values become headers. A single Body
 * property, or a set of BodyField properties, becomes the body through the injected body filler.
 * Property and attribute lookups go through the shared caches, so reflection runs once per type
 * and property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Portal.Client.Base.Attributes;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Client.Base.Helpers
{
    internal class ReflectionRequestBuilder : IRequestBuilder
    {
        private readonly IRequestBodyFiller bodyFiller;

        public ReflectionRequestBuilder(IRequestBodyFiller bodyFiller)
        {
            this.bodyFiller = bodyFiller;
        }

        public Request BuildRequest(string method, string prefix, object requestObject)
        {
            var request = new Request(method, BuildRequestUri(prefix, requestObject));
            // With a null request object, no headers are set and the body filler is never called,
            // so the request goes out with no content at all.
            return requestObject == null ? request : FillHeadersAndBody(request, requestObject);
        }

        private static Uri BuildRequestUri(string prefix, object requestObject)
        {
            // A null request object leaves the prefix as the URL, with no substitution and no
            // query.
            if (requestObject == null)
                return new RequestUrlBuilder(prefix).Build();

            var url = prefix;

            var type = requestObject.GetType();
            var properties = PropertyCache.GetProperties(type);
            
            // All path substitutions finish before the query builder is created, so placeholders
            // are resolved in the prefix alone.
            foreach (var property in properties)
            {
                var attributes = AttributeCache.GetAttributes(property);
                foreach (var attribute in attributes)
                {
                    if (!(attribute is PathAttribute pathAttribute))
                        continue;

                    var value = property.GetValue(requestObject);
                    // The attribute's Name overrides the property name as the placeholder key.
                    var name = pathAttribute.Name ?? property.Name;
                    
                    // A null path value throws rather than leaving a placeholder or empty segment.
                    if (value == null)
                        throw new ArgumentNullException(name, "path parameters can not be null");
                    // Replacement is literal and case-sensitive: with prefix "users/{id}/items"
                    // and value 5 under name "id", the URL becomes "users/5/items". If no
                    // placeholder matches, nothing changes.
                    url = url.Replace("{" + name + "}", value.ToString());
                }
            }
            
            var urlBuilder = new RequestUrlBuilder(url);
            foreach (var property in properties)
            {
                var attributes = AttributeCache.GetAttributes(property);
                foreach (var attribute in attributes)
                {
                    if (!(attribute is QueryAttribute queryAttribute))
                        continue;
                    
                    // Query values are read through the compiled-getter cache and passed to the
                    // builder as they are, including null.
                    urlBuilder.AppendToQuery(queryAttribute.Name ?? property.Name, MemberInfoGetterCache.GetValue(property, requestObject));
                }
            }

            return urlBuilder.Build();
        }
        
        private Request FillHeadersAndBody(Request request, object requestObject)
        {
            var properties = PropertyCache.GetProperties(requestObject.GetType());

            // Tracks whether a Body property was already seen, so a second one can be rejected.
            var isBodyAttributeFind = false;
            var additionalFields = new Dictionary<string, object>();

            object body = null;
            
            foreach (var property in properties)
            {
                var attributes = AttributeCache.GetAttributes(property);
                foreach (var attribute in attributes)
                {
                    switch (attribute)
                    {
                        case HeaderAttribute headerAttribute:
                            // A non-blank prefix is joined with a space, so prefix "Bearer" and
                            // value "abc" give "Bearer abc". A blank prefix sends the value alone.
                            var prefix = string.IsNullOrWhiteSpace(headerAttribute.Prefix)
                                ? ""
                                : headerAttribute.Prefix + " ";
                            var value = MemberInfoGetterCache.GetValue(property, requestObject);
                            // A null value adds no header at all.
                            if (value != null)
                                request = request.WithHeader(headerAttribute.Name, prefix + value);
                            break;
                        // This guarded case must precede the plain Body case; a second Body
                        // attribute anywhere on the object throws.
                        case BodyAttribute _ when isBodyAttributeFind:
                            throw new ArgumentException("Only one Body field or property is allowed",
                                nameof(requestObject));
                        case BodyAttribute _:
                            body = MemberInfoGetterCache.GetValue(property, requestObject);
                            isBodyAttributeFind = true;
                            break;
                        case BodyFieldAttribute _:
                            // Fields are keyed by property name, not by any attribute name.
                            additionalFields.Add(property.Name,
                                MemberInfoGetterCache.GetValue(property, requestObject));
                            break;
                    }
                }
            }
            
            // If there is any BodyField, the dictionary replaces whatever the Body property
            // supplied.
            if (additionalFields.Any())
                body = additionalFields;

            // The body may still be null here; how null is handled is left to the filler.
            return bodyFiller.FillRequestBody(request, body);
        }
    }
}
