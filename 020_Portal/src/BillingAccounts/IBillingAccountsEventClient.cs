/*
 * Declares an internal event client for billing accounts, visible only within its assembly. It
 * offers the same three EventsResponse queries as the public account clients, plus two older news
 * overloads.
 */
using System;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Portal.Common;
using Portal.DataModel.BillingAccounts;
using Portal.DataModel.BillingAccounts.Responses;

namespace Portal.BillingAccounts
{
    internal interface IBillingAccountsEventClient
    {
        Task<OperationResult<EventsResponse<BillingAccountsEvent>>> GetNewsAsync(BillingAccountsEventRequest newsRequest, TimeSpan? timeout = null, string sessionId = null);
        Task<OperationResult<EventsResponse<BillingAccountsEvent>>> GetNewsAsync(Guid id, BillingAccountsEventRequest newsRequest, TimeSpan? timeout = null, string sessionId = null);
        Task<OperationResult<EventsResponse<BillingAccountsDetailedEvent>>> GetDetailedNewsAsync(BillingAccountsEventRequest newsRequest, TimeSpan? timeout = null, string sessionId = null);
        
        /// <summary>
        /// These two overloads have no sessionId parameter, and their Obsolete attributes steer
        /// callers to the EventsResponse versions above; NotNull only informs analyzers and is not
        /// enforced at runtime.
        /// </summary>
        [Obsolete("Use new version GetNewsAsync")]
        Task<OperationResult<NewsResponse>> GetNewsAsync([NotNull] NewsRequestBase newsRequest, TimeSpan? timeout = null);
        [Obsolete("Use new version GetNewsAsync")]
        Task<OperationResult<NewsResponse>> GetNewsAsync([NotNull] NewsRequest newsRequest, TimeSpan? timeout = null);
    }
}
