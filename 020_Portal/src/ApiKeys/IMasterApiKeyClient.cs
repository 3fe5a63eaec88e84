using System;
using System.Threading.Tasks;
using Portal.Common;

namespace Portal.ApiKeys
{
    /// <summary>
    /// Adds obsolete create and search calls to IApiKeyClient. New code goes through Management.
    /// </summary>
    public interface IMasterApiKeyClient : IApiKeyClient
    {
        /// <summary>
        /// Создание api ключа.
        /// </summary>
        /// <param name="request">тело запроса.</param>
        /// <exception cref="AggregateException" />
        /// <returns>200 ОК</returns>
        [Obsolete("Use Management.ApiKeys istead")]
        Task<OperationResult> CreateAsync(CreateApiKeyRequest request, TimeSpan? timeout = default);

        /// <summary>
        /// Поиск api ключей.
        /// </summary>
        /// <param name="searchRequest">критерии поиска.</param>
        /// <exception cref="AggregateException" />
        /// <returns>Список api ключей. 200 ОК</returns>
        [Obsolete("Use Management.ApiKeys istead")]
        Task<OperationResult<SearchApiKeyResponse>> SearchAsync(SearchApiKeyRequest searchRequest, TimeSpan? timeout = default);

        /// <summary>
        /// Получение владельца api ключа.
        /// </summary>
        /// <param name="apiKey">api ключ</param>
        /// <exception cref="AggregateException" />
        /// <returns>Владелец api ключа. 200 ОК.</returns>
        [Obsolete("Use ResolveApiKeyAsync(ResolveKeyRequest request, TimeSpan? timeout = null) instead")]
        Task<OperationResult<ResolveApiKeyResponse>> ResolveApiKeyAsync(Guid apiKey, TimeSpan? timeout = default);
        
        /// <summary>
        /// Управление и получение информации об ключах, клиентах и привелегиях
        /// </summary>
        IManagementClient Management { get; }
    }
}
