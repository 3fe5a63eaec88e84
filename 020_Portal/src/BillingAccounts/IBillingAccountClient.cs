using System;
using System.Threading.Tasks;
using Portal.Common;
using Portal.DataModel.BillingAccounts;
using Portal.DataModel.BillingAccounts.Responses;
using JetBrains.Annotations;
using System.Collections.Generic;

namespace Portal.BillingAccounts
{
    /// <summary>
    /// Typed client for billing accounts that replaces IAccountsClient.
    /// </summary>
    public interface IBillingAccountClient
    {
        /// <summary>
        /// Checks that the service can be reached.
        /// </summary>
        Task<OperationResult> PingAsync(TimeSpan? timeout = null, string sessionId = null);
        
        /// <summary>
        /// Reads a single account by its id.
        /// </summary>
        Task<OperationResult<Account>> GetAsync(Guid accountId, TimeSpan? timeout = null, string sessionId = null);
        /// <summary>
        /// Batch read. The array must not be null.
        /// </summary>
        Task<OperationResult<IList<Account>>> BatchGetAsync([NotNull] Guid[] accountIds, TimeSpan? timeout = null, string sessionId = null);
        
        /// <summary>
        /// The request object must not be null.
        /// </summary>
        Task<OperationResult<SearchAccountResponse>> SearchAsync([NotNull] SearchAccountRequest searchRequest, TimeSpan? timeout = null, string sessionId = null);
        
        /// <summary>
        /// Leaving skipValidationPolicies null applies every validation policy.
        /// </summary>
        Task<OperationResult> CreateAsync([NotNull] Account account,  PropsPolicyType[] skipValidationPolicies = null, TimeSpan? timeout = null, string sessionId = null);
        
        /// <summary> 
        /// Использует поиск mds для определения элементов объектов коллекции, которые необходимо создать/изменить/удалить. 
        /// Это позволяет избежать неоправданной нагрузки на mds за счет уменьшения трафика и количества запросов во время обновления информации в mds. 
        /// </summary>  
        Task<OperationResult> PatchAsync(Guid accountId, [NotNull] PatchAccountRequest patchRequest, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Обновляет поля аккаунта по тому же принципу, что и метод PatchAsync(Guid accountId, PatchAccountRequest patchRequest),
        /// но с достоинством безопасности типов
        /// </summary>  
        Task<OperationResult> PatchAsync(Guid accountId, [NotNull] PatchAccountContent patchContent, PropsPolicyType[] skipValidationPolicies = null, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Here sessionId comes before the policy array, unlike in CreateAsync, so named arguments
        /// help avoid mistakes.
        /// </summary>
        Task<OperationResult> DeleteAsync(Guid accountId, TimeSpan? timeout = null, string sessionId = null, PropsPolicyType[] skipValidationPolicies = null);
        /// <summary>
        /// Brings back an account that was removed by DeleteAsync.
        /// </summary>
        Task<OperationResult> RestoreAsync(Guid accountId, TimeSpan? timeout = null, string sessionId = null, PropsPolicyType[] skipValidationPolicies = null);

        /// <summary>
        /// Resolves an account id from a scope and value pair.
        /// </summary>
        Task<OperationResult<Guid>> GetIdAsync(string scope, string value, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Unlike the other calls, the news reads in this client take no sessionId.
        /// </summary>
        Task<OperationResult<EventsResponse<BillingAccountsEvent>>> GetNewsAsync([NotNull] BillingAccountsEventRequest newsRequest, TimeSpan? timeout = null);
        /// <summary>
        /// Event read for a single account.
        /// </summary>
        Task<OperationResult<EventsResponse<BillingAccountsEvent>>> GetNewsAsync(Guid accountId, [NotNull] BillingAccountsEventRequest newsRequest, TimeSpan? timeout = null);
        /// <summary>
        /// Returns the detailed event form.
        /// </summary>
        Task<OperationResult<EventsResponse<BillingAccountsDetailedEvent>>> GetDetailedNewsAsync([NotNull] BillingAccountsEventRequest newsRequest, TimeSpan? timeout = null);
    }
}
