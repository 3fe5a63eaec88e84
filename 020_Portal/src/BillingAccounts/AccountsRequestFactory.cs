/*
 * Builds ClusterClient Request objects for the billing-accounts operations. Each one pairs an HTTP
 * method with a path from AccountsPaths and adds a body or query parameters where needed. One
 * RequestBuilderFactory, made from the constructor's auth provider, serves every method. Event
 * requests share InternalBuildEventRequest and carry no session ID, while every other request
 * passes the optional sessionId through.
 */
using Kontur.Rest.Filter;
using Vostok.Clusterclient.Core.Model;
using Portal.BillingAccounts;
using Portal.Common;
using static Portal.BillingAccounts.AccountsRequestBuilderExtensions;
using Portal.ClientEx.Events;
using SearchRequest = Portal.Client.Base.Request.v1_0.Searching.SearchRequest;

namespace Portal.BillingAccounts
{
    internal class AccountsRequestFactory
    {
        private readonly RequestBuilderFactory builderFactory;

        public AccountsRequestFactory(IAuthenticationProvider authProvider)
        {
            builderFactory = new RequestBuilderFactory(authProvider);
        }

        /// <summary>
        /// The path becomes "accounts/v3/ping".
        /// </summary>
        public Request PingRequest(string sessionId = null)
        {
            return builderFactory
                .CreateRequestBuilderWithSessionId("GET", AccountsPaths.Ping + "ping", sessionId)
                .Build();
        }

        /// <summary>
        /// The Guid is appended directly to the prefix, giving "accounts/v3/{id}". The V2_1 variant
        /// below differs only in its prefix.
        /// </summary>
        public Request GetAccountRequest(System.Guid accountId, string sessionId = null)
        {
            return builderFactory
                .CreateRequestBuilderWithSessionId("GET", AccountsPaths.GetAccount(AccountsPaths.Prefix_3_0) + accountId, sessionId)
                .Build();
        }

        public Request GetAccountRequest_V2_1(System.Guid accountId, string sessionId = null)
        {
            return builderFactory
                .CreateRequestBuilderWithSessionId("GET", AccountsPaths.GetAccount(AccountsPaths.Prefix_2_1) + accountId, sessionId)
                .Build();
        }

        /// <summary>
        /// The v3 batch read is a GET with all IDs joined into one comma-separated "ids" value; two
        /// IDs a and b give the value "a,b".
        /// </summary>
        public Request BatchGetRequest(System.Guid[] accountIds, string sessionId = null)
        {
            return builderFactory
                .CreateRequestBuilderWithSessionId("GET", AccountsPaths.BatchGet(AccountsPaths.Prefix_3_0), sessionId)
                .AppendToQuery("ids", string.Join(",", accountIds))
                .Build();
        }

        /// <summary>
        /// The v2.1 batch read POSTs the ID array as the body to "accounts/v2.1/groups" instead of
        /// using the query.
        /// </summary>
        public Request BatchGetRequest_V2_1(System.Guid[] accountIds, string sessionId = null)
        {
            return builderFactory
                .CreateRequestBuilderWithSessionId("POST", AccountsPaths.BatchGet(AccountsPaths.Prefix_2_1), sessionId)
                .SetBody(accountIds)
                .Build();
        }

        /// <summary>
        /// Scope and value are concatenated as given, so scope "x" and value "y" give the path
        /// "accounts/v3/locks/x/y".
        /// </summary>
        public Request GetIdRequest(string scope, string value, string sessionId = null)
        {
            return builderFactory
                .CreateRequestBuilderWithSessionId("GET", AccountsPaths.GetId + scope + "/" + value, sessionId)
                .Build();
        }

        public Request EventsRequest(BillingAccountsEventRequest request)
        {
            return InternalBuildEventRequest(request, AccountsPaths.Events);
        }

        /// <summary>
        /// Built the same way as the general events request; only the path differs, ending in
        /// "/extended".
        /// </summary>
        public Request DetailedEventsRequest(BillingAccountsEventRequest request)
        {
            return InternalBuildEventRequest(request, AccountsPaths.DetailedEvents);
        }

        /// <summary>
        /// Per-account events use the path "news/v1/billingaccounts/{accountId}".
        /// </summary>
        public Request EventsRequest(System.Guid accountId, BillingAccountsEventRequest request)
        {
            return InternalBuildEventRequest(request, AccountsPaths.EventsById(accountId));
        }

        /// <summary>
        /// Sends a PATCH to "accounts/v3/{id}" with the whole PatchAccountRequest serialized as the
        /// body.
        /// </summary>
        public Request Patch(System.Guid id, PatchAccountRequest patchAccountRequest, string sessionId = null)
        {
            return builderFactory.CreateRequestBuilderWithSessionId("PATCH", AccountsPaths.Patch + id.ToString(), sessionId).SetBody(patchAccountRequest).Build();
        }

        /// <summary>
        /// Sends a POST under the v2.1 prefix. The skip-validation policies travel inside the
        /// wrapped body, not in the query.
        /// </summary>
        public Request PatchOrCreate(PatchRequest request, string sessionId = null)
        {
            return builderFactory
                .CreateRequestBuilderWithSessionId("POST", $"{AccountsPaths.PatchOrCreate}{request.AccountId}", sessionId)
                .SetBody(new SerializableWriteParameters(request.Body) { SkipValidationPolicies = request.SkipValidationPolicies })
                .Build();
        }

        /// <summary>
        /// Only the account's requisites go into the body, while its Id goes into the path of the
        /// PUT.
        /// </summary>
        public Request CreateRequest(Account account, PropsPolicyType[] skipValidationPolicies, string sessionId = null)
        {
            return builderFactory
                .CreateRequestBuilderWithSessionId("PUT", $"{AccountsPaths.Create}{account.Id}", sessionId)
                .SetBody(new CreateRequest(account.Requisites, skipValidationPolicies))
                .Build();
        }

        /// <summary>
        /// The path is "accounts/v3/search", with query parameters from the v3 overload of
        /// SetSearchRequest.
        /// </summary>
        public Request SearchRequest(SearchAccountRequest request, string sessionId = null)
        {
            return builderFactory.CreateRequestBuilderWithSessionId("GET", AccountsPaths.Search(AccountsPaths.Prefix_3_0) + "search", sessionId)
                .SetSearchRequest(request)
                .Build();
        }

        /// <summary>
        /// Because of the SearchRequest type, the v2.1 search resolves to the paged overload, which
        /// takes page, size and Filter.
        /// </summary>
        public Request SearchRequest_V2_1(SearchRequest request, string sessionId = null)
        {
            return builderFactory.CreateRequestBuilderWithSessionId("GET", AccountsPaths.Search(AccountsPaths.Prefix_2_1) + "search", sessionId)
                .SetSearchRequest(request)
                .Build();
        }

        /// <summary>
        /// This DELETE carries the skip-validation policies in a request body.
        /// </summary>
        public Request Delete(System.Guid id, PropsPolicyType[] skipValidationPolicies, string sessionId = null)
        {
            return builderFactory.CreateRequestBuilderWithSessionId("DELETE", AccountsPaths.Delete + id, sessionId).SetBody(new DeleteRequest(skipValidationPolicies)).Build();
        }

        /// <summary>
        /// Restore is a POST to "accounts/v3/{id}/restore", with the policies in the body.
        /// </summary>
        public Request Restore(System.Guid id, PropsPolicyType[] skipValidationPolicies, string sessionId = null)
        {
            return builderFactory
                .CreateRequestBuilderWithSessionId("POST", $"{AccountsPaths.Restore}{id}/restore", sessionId)
                .SetBody(new RestoreRequest(skipValidationPolicies))
                .Build();
        }
        
        /// <summary>
        /// Event paths are sent without a session ID, and SetEventsRequest supplies their query
        /// parameters.
        /// </summary>
        private Request InternalBuildEventRequest(BillingAccountsEventRequest request, string path)
        {
            return builderFactory
                .CreateRequestBuilderWithoutSessionId("GET", path)
                .SetEventsRequest(request)
                .Build();
        }
    }
}
