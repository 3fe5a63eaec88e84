using System;
using System.Threading.Tasks;
using Portal.ApiKeys.Responses;
using Portal.Common;

namespace Portal.ApiKeys
{
    /// <summary>
    /// Write and search operations on API keys, reached through IManagementClient.ApiKeys.
    /// </summary>
    public interface IApiKeysClient
    {
        /// <summary>
        /// Создать API ключ
        /// </summary>
        /// <param name="request">Данные для создания ключа</param>
        /// <exception cref="AggregateException" />
        Task<OperationResult<CreatedApiKeyResponse>> IssueAsync(IssueKeyRequest request, TimeSpan? timeout = default);

        /// <summary>
        /// Изменить ключ
        /// </summary>
        /// <param name="request">Данные для изменения ключа</param>
        /// <exception cref="AggregateException" />
        Task<OperationResult> PatchAsync(PatchKeyRequest request, TimeSpan? timeout = default);

        /// <summary>
        /// Отозвать API ключ
        /// </summary>
        /// <exception cref="AggregateException" />
        Task<OperationResult> RevokeAsync(RevokeKeyRequest request, TimeSpan? timeout = default);

        /// <summary>
        /// Поиск API ключей
        /// </summary>
        /// <exception cref="AggregateException" />
        Task<OperationResult<SearchResponse<ApiKeyDto>>> SearchAsync(SearchKeysRequest request, TimeSpan? timeout = default);

        /// <summary>
        /// Получить ключ по идентификатору
        /// Вернет null ключ для vault ключей.
        /// </summary>
        /// <exception cref="AggregateException" />
        Task<OperationResult<ApiKeyDto>> GetAsync(GetKeyRequest request, TimeSpan? timeout = default);

        /// <summary>
        /// Получить ключ по идентификатору
        /// Вернет null ключ для vault ключей.
        /// </summary>
        /// <param name="apiKey">идентификатор ключа</param>
        /// <exception cref="AggregateException" />
        [Obsolete("Use GetAsync(GetKeyRequest request) overload instead")]
        Task<OperationResult<ApiKeyDto>> GetAsync(string apiKey, TimeSpan? timeout = default);
    }
}
