/*
 * Maps between the client search types and the local SearchResponse. Requests have their paging
 * turned into skip and take, and results become one dictionary per account.
 */
using System.Linq;
using Portal.Client.Base.Request.v1_0.Searching;

namespace Portal.BillingAccounts
{
    public static class AccountExtension
    {
        public static System.Collections.Generic.Dictionary<string, string> MapToDictionary(this Account account)
        {
            var requisites =
                account.Requisites.ToDictionary(x => x.Key, x => x.Value);
            // Add throws ArgumentException if the requisites already contain an "id" key.
            requisites.Add("id", account.Id.ToString().ToLower());
            return requisites;
        }
    }

    public static class SearchModelExtension
    {
        public static SearchAccountRequest MapToSearchAccountRequest(this SearchRequest searchRequest)
        {
            int? skip = null;

            // A page of zero skips nothing. Page 2 with size 50 gives skip 100 and take 50. Page 3
            // with no size assumes 20 per page, so skip is 60 and take stays null. With no page,
            // skip stays null whatever the size.
            if (searchRequest.Page != null && searchRequest.Size != null)
            {
                skip = (int) searchRequest.Page * (int) searchRequest.Size;
            }
            else if (searchRequest.Page != null && searchRequest.Size == null)
            {
                skip = (int) searchRequest.Page * 20;
            }

            return new SearchAccountRequest
                   {
                       Filter = searchRequest.Filter,
                       Skip = skip,
                       Take = searchRequest.Size == null ? (int?) null : (int) searchRequest.Size
                   };
        }

        /// <summary>
        /// page comes from the caller, not from the response, which carries only items and a total.
        /// </summary>
        public static SearchResponse MapToSearchResponse(this SearchAccountResponse searchAccountResponse, int page)
        {
            return new SearchResponse
                   {
                       FoundItems = searchAccountResponse.Items.Select(x => x.MapToDictionary()).ToList(),
                       Page = page,
                       TotalCount = searchAccountResponse.TotalCount
                   };
        }
    }
}
