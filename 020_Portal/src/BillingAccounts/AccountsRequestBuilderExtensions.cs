/*
 * Adds search parameters to a request's query string, with one overload for the v3 search model
 * and one for the paged v2.1 model.
 */
using Kontur.Rest.Filter;
using Portal.ClientEx.Common.ClusterClient;
using Portal.Common;
using SearchRequest = Portal.Client.Base.Request.v1_0.Searching.SearchRequest;

namespace Portal.BillingAccounts
{
    internal static class AccountsRequestBuilderExtensions
    {
        /// <summary>
        /// Appends only the parameters that are set, so a request with nothing set adds no query
        /// parameters. The filter is serialized in camel-case field mode.
        /// </summary>
        public static RequestBuilder SetSearchRequest(this RequestBuilder builder, SearchAccountRequest request)
        {
            if (request.Skip.HasValue)
                builder.AppendToQuery("skip", request.Skip);

            if (request.Take.HasValue)
                builder.AppendToQuery("take", request.Take);

            if (request.Filter != null)
                builder.AppendToQuery("filter", request.Filter.SerializeToString(FilterFieldFormatMode.Camel));

            if (!string.IsNullOrEmpty(request.SortBy))
                builder.AppendToQuery("sort-by", request.SortBy);

            if (request.SortDirection != null)
                builder.AppendToQuery("sort-direction", request.SortDirection);

            return builder;
        }

        /// <summary>
        /// Unlike the v3 overload, page, size and Filter are appended unconditionally. The filter
        /// key is the capitalized "Filter" rather than "filter".
        /// </summary>
        public static RequestBuilder SetSearchRequest(this RequestBuilder builder, SearchRequest request)
        {
            return builder
                .AppendToQuery("page", request.Page)
                .AppendToQuery("size", request.Size)
                .AppendToQuery("Filter", request.Filter?.SerializeToString(FilterFieldFormatMode.Camel));
        }
    }
}
