/*
 * Declares an older billing-accounts client whose Obsolete attribute sends callers to
 * IBillingAccountClient. Accounts are handled here as string-to-string dictionaries rather than a
 * typed model. Every call returns an OperationResult and accepts an optional timeout and session
 * id.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Portal.Common;
using Portal.DataModel.BillingAccounts.Responses;
using SearchRequest = Portal.Client.Base.Request.v1_0.Searching.SearchRequest;

namespace Portal.BillingAccounts
{
    /// <summary>
    /// Obsolete without the error flag, so code using this interface still compiles, with a warning
    /// only.
    /// </summary>
    [Obsolete("Use new client: IBillingAccountClient")]
    public interface IAccountsClient
    {
        Task<OperationResult> PingAsync(TimeSpan? timeout = null, string sessionId = null);        

        /// <summary>
        /// Resolves an account Guid from a scope and value pair.
        /// </summary>
        Task<OperationResult<Guid>> GetIdAsync(string scope, string value, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// These two overloads share the request type; the second narrows the feed to one account
        /// id.
        /// </summary>
        Task<OperationResult<EventsResponse<BillingAccountsEvent>>> GetNewsAsync(BillingAccountsEventRequest newsRequest, TimeSpan? timeout = null, string sessionId = null); 
        Task<OperationResult<EventsResponse<BillingAccountsEvent>>> GetNewsAsync(Guid accountId, BillingAccountsEventRequest newsRequest, TimeSpan? timeout = null, string sessionId = null);
        Task<OperationResult<EventsResponse<BillingAccountsDetailedEvent>>> GetDetailedNewsAsync(BillingAccountsEventRequest newsRequest, TimeSpan? timeout = null, string sessionId = null);

        Task<OperationResult<SearchResponse>> SearchAsync(SearchRequest searchRequest, TimeSpan? timeout = null, string sessionId = null);

        Task<OperationResult<Dictionary<string, string>>> GetAccountAsync(Guid accountId, TimeSpan? timeout = null, string sessionId = null);
        Task<OperationResult<Dictionary<string, string>[]>> GetAccountsAsync(Guid[] accountIds, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// The NewsRequestBase and NewsRequest overloads return the older NewsResponse shape
        /// instead of an EventsResponse.
        /// </summary>
        Task<OperationResult<NewsResponse>> GetNewsAsync(NewsRequestBase newsRequest, TimeSpan? timeout = null, string sessionId = null);
        Task<OperationResult<NewsResponse>> GetNewsAsync(NewsRequest newsRequest, TimeSpan? timeout = null, string sessionId = null);

        Task<OperationResult> CreateAsync(PatchRequestParameters parameters, Dictionary<string, string> fields, TimeSpan? timeout = null, string sessionId = null);

        Task<OperationResult> WriteFieldsAsync(PatchRequestParameters parameters, Dictionary<string, string> updates, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Unlike the dictionary overload, this one targets an account by id with a PatchContent
        /// body and takes a params list of policy types whose validation is skipped; passing none
        /// gives an empty array.
        /// </summary>
        Task<OperationResult> WriteFieldsAsync(Guid accountId, PatchContent body, TimeSpan? timeout = null, string sessionId = null, params PropsPolicyType[] skipValidationPolicies);
        
        /// <summary>
        /// Takes a deletedBy string alongside the account id.
        /// </summary>
        Task<OperationResult> DeleteAsync(Guid accountId, string deletedBy, TimeSpan? timeout = null, string sessionId = null);
    }
}
