/*
 * Adds the optional search parameters and field list of a certificates query to a request
 * builder's query string. Only values that are set get appended, so an empty search adds nothing.
 */
using System.Collections.Generic;
using Portal.ClientEx.Common.ClusterClient;
using Portal.Common;

namespace Portal.Certificates
{
    internal static class CertificatesRequestBuilderExtensions
    {
        public static RequestBuilder SetSearchRequest(this RequestBuilder builder, SearchRequest searchRequest)
        {
            // A null search request leaves the builder untouched, so the service applies its own
            // defaults.
            if (searchRequest == null) return builder;

            if (searchRequest.Skip.HasValue) builder.AppendToQuery("skip", searchRequest.Skip.Value);
            if (searchRequest.Take.HasValue) builder.AppendToQuery("take", searchRequest.Take.Value);
            // The filter is serialized in Normal field format mode and sent under the capitalised
            // key "Filter".
            if (searchRequest.Filter != null) builder.AppendToQuery("Filter", searchRequest.Filter.SerializeToString(Kontur.Rest.Filter.FilterFieldFormatMode.Normal));
            if (searchRequest.Fields != null) SetFields(builder, searchRequest.Fields);
            if (!string.IsNullOrEmpty(searchRequest.SortBy)) builder.AppendToQuery("sort-by", searchRequest.SortBy);
            // Only the two enum values are mapped: Ascending becomes "asc", and any other value
            // becomes "desc".
            if (searchRequest.SortDirection.HasValue) builder.AppendToQuery("sort-direction", searchRequest.SortDirection.Value == SortDirection.Ascending ? "asc" : "desc");
            return builder;
        }

        public static RequestBuilder SetFields(this RequestBuilder builder, IEnumerable<string> fields)
        {
            // Fields are joined with commas; ["a","b"] gives fields=a,b, while an empty list still
            // appends an empty fields value.
            if (fields != null) builder.AppendToQuery("fields", string.Join(",", fields));
            return builder;
        }
    }
}
