/*
 * Adds optional query parameters to a RequestBuilder. Each helper appends only when its input is
 * present and returns the same builder, so the request factories can chain them without their own
 * null checks.
 */
using System.Linq;
using Kontur.Rest.Filter;
using Portal.Common;
using Portal.ClientEx.Common.ClusterClient;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Requisites
{
    internal static class RequestBuilderExtensions
    {
        public static RequestBuilder SetSearchRequest(this RequestBuilder builder, SearchRequest searchRequest)
        {
            // A null search request adds nothing at all, including no filter and no fields.
            if (searchRequest == null)
                return builder;

            if (searchRequest.Skip.HasValue)
                builder.AppendToQuery("skip", searchRequest.Skip.Value);

            if (searchRequest.Take.HasValue)
                builder.AppendToQuery("take", searchRequest.Take.Value);

            if (!string.IsNullOrEmpty(searchRequest.SortBy))
                builder.AppendToQuery("sort-by", searchRequest.SortBy);

            // Ascending maps to "asc"; any other value maps to "desc".
            if (searchRequest.SortDirection.HasValue)
                builder.AppendToQuery("sort-direction", searchRequest.SortDirection.Value == SortDirection.Ascending ? "asc" : "desc");

            // Filter and fields are added last, through the same helpers the factories also call
            // directly.
            return builder
                .SetFilter(searchRequest.Filter)
                .SetFields(searchRequest.Fields);
        }

        public static RequestBuilder SetIgnoreDeletionFlag(this RequestBuilder builder, bool? value)
        {
            // Null omits the parameter, but false is still sent, so false and null produce
            // different requests.
            if (value != null)
            {
                builder.AppendToQuery("ignoredeleted", value.Value);
            }

            return builder;
        }

        public static RequestBuilder SetIgnoreAliasFlag(this RequestBuilder builder, bool? value)
        {
            if (value != null)
            {
                builder.AppendToQuery("ignorealias", value.Value);
            }

            return builder;
        }

        public static RequestBuilder SetFilter(this RequestBuilder builder, IFilter filter)
        {
            // The key is "Filter" with a capital F, unlike the other lowercase keys; the filter is
            // serialized with FilterFieldFormatMode.Normal.
            if (filter != null)
                builder.AppendToQuery("Filter", filter.SerializeToString(FilterFieldFormatMode.Normal));

            return builder;
        }

        public static RequestBuilder SetFields(this RequestBuilder builder, System.Collections.Generic.IList<string> fields)
        {
            // A null or empty list adds nothing; the list ["a", "b"] becomes "(a,b)".
            if (fields != null && fields.Count > 0)
                builder.AppendToQuery("fields", "(" + string.Join(",", fields) + ")");

            return builder;
        }
    }
}
