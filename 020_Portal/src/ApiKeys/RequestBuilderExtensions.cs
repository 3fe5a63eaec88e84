/*
 * Adds the optional "filter" query parameter for the v1.4 key search from the filter's ToString
 * value, and returns the builder.
 */
using Portal.ClientEx.Common.ClusterClient;

namespace Portal.ApiKeys
{
    internal static class RequestBuilderExtensions
    {
        public static RequestBuilder SetSearchRequest(this RequestBuilder builder, SearchApiKeyRequest request)
        {
            if (request.Filter != null)
                builder.AppendToQuery("filter", request.Filter.ToString());

            return builder;
        }
    }
}
