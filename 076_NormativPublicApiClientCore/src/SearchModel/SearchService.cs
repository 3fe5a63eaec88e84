/*
 * Runs aggregating searches and result counts against the search endpoint and parses its error
 * bodies. Both public methods build the same GET query from the text, the module and status
 * filters, the dates and the correction flag. They send it with the default body parser and the
 * custom ParseError. Count differs only in sending no offset or limit.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Normativ.PublicApi.Client.Core.CoreClient;
using Normativ.PublicApi.Client.Core.Helpers;
using Kontur.IDevOps.Core.Result;
using Vostok.Clusterclient.Core.Model;

namespace Normativ.PublicApi.Client.Core.SearchModel
{
    public class SearchService : ISearchService
    {
        private readonly INormativApiHttpClient httpClient;

        public SearchService(INormativApiHttpClient httpClient) =>
            this.httpClient = httpClient;

        public Task<Result<AggregatingSearchResult, HttpResultError>> Search(
            bool allowQueryCorrection,
            string query,
            int[] modules = null,
            int[] statuses = null,
            int? offset = null,
            int? limit = null,
            DateTime? fromDate = null,
            DateTime? toDate = null,
            TimeSpan? timeout = null,
            CancellationToken cancellationToken = default)
        {
            // The comma-separated steps rebuild the builder from the URL built so far. The query
            // set before them is kept, and later parameters append after them, as in
            // aggregatingsearch?query=x&modules=1,2&statuses=3&....
            var uri = RequestBuilderFactory.CreateForSearch()
                .AppendToQuery("query", query)
                .AppendCommaSeparatedToQuery("modules", modules)
                .AppendCommaSeparatedToQuery("statuses", statuses)
                .AppendDateToQuery("fromDate", fromDate)
                .AppendDateToQuery("toDate", toDate)
                .AppendBoolToQuery("allowQueryCorrection", allowQueryCorrection)
                .AppendToQuery("offset", offset)
                .AppendToQuery("limit", limit)
                .Build();
            return httpClient.SendRequestAsync<AggregatingSearchResult, HttpResultError>(
                Request.Get(uri),
                ResponseExtensions.ParseFromContentAsync<AggregatingSearchResult>,
                ParseError,
                timeout, cancellationToken);
        }

        /// <summary>
        /// Returns the same AggregatingSearchResult type as Search, read from the same endpoint.
        /// </summary>
        public Task<Result<AggregatingSearchResult, HttpResultError>> Count(
            bool allowQueryCorrection,
            string query,
            int[] modules = null,
            int[] statuses = null,
            DateTime? fromDate = null,
            DateTime? toDate = null,
            TimeSpan? timeout = null,
            CancellationToken cancellationToken = default)
        {
            var uri = RequestBuilderFactory.CreateForSearch()
                .AppendToQuery("query", query)
                .AppendCommaSeparatedToQuery("modules", modules)
                .AppendCommaSeparatedToQuery("statuses", statuses)
                .AppendDateToQuery("fromDate", fromDate)
                .AppendDateToQuery("toDate", toDate)
                .AppendBoolToQuery("allowQueryCorrection", allowQueryCorrection)
                .Build();
            return httpClient.SendRequestAsync<AggregatingSearchResult, HttpResultError>(
                Request.Get(uri),
                ResponseExtensions.ParseFromContentAsync<AggregatingSearchResult>,
                ParseError,
                timeout, cancellationToken);
        }

        /// <summary>
        /// Looks up customData.ErrorType and Message without regard to case. With both present, the
        /// error type becomes the id: {"Message":"Bad","customData":{"ErrorType":"X"}} gives id X
        /// and message Bad.
        /// </summary>
        private static async Task<HttpResultError> ParseError(Response response, CancellationToken cancellationToken)
        {
            var errorResponse = await response.ParseFromContentAsync<Newtonsoft.Json.Linq.JToken>(cancellationToken)
                .ConfigureAwait(false);
            var errorType = errorResponse.Get("customData", "ErrorType")?.ToString();
            if (errorType != null)
            {
                var errorMessage = errorResponse.Get("Message")?.ToString();
                if (errorMessage != null)
                    return new HttpResultError(response.Code, errorType, errorMessage);
            }
            // Reached when the error type or its message is missing. The message alone is kept if
            // present, otherwise a fixed text is used, and the response code is kept in every
            // case. A null parsed body makes every lookup null, so it also ends in the fixed text.
            var message = errorResponse.Get("Message")?.ToString();
            if (message != null)
                return new HttpResultError(response.Code, message);
            return new HttpResultError(response.Code, "Unsuccessful response");
        }
    }
}
