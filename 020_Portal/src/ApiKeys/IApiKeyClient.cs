using System;
using System.Threading.Tasks;
using Portal.Common;

namespace Portal.ApiKeys
{
    /// <summary>
    /// Read-only lookups. Every result is wrapped in an OperationResult and is not thrown.
    /// </summary>
    public interface IApiKeyClient
    {
        /// <summary>
        /// Получить api ключ по идентификатору
        /// </summary>
        /// <param name="apiKey">идентификатор возвращенный при создании ключа</param>
        /// <exception cref="AggregateException" />
        /// <returns>ключ для запроса в комондный сервис</returns>
        [Obsolete("Use ResolveApiKeyAsync(ResolveKeyRequest request, TimeSpan? timeout = null) instead")]
        Task<OperationResult<string>> ResolveAsync(Guid apiKey, TimeSpan? timeout = default);

        /// <summary>
        /// Obsolete. The overload with the same name that takes a ResolveKeyRequest replaces it.
        /// </summary>
        [Obsolete("Use ResolveApiKeyAsync(ResolveKeyRequest request, TimeSpan? timeout = null) instead")]
        Task<OperationResult<ApiKeyInfo>> ResolveApiKeyAsync(Guid apiKey, TimeSpan? timeout = default);

        /// <summary>
        /// Получить данные владельца.
        /// Массив возвращается крипторанным ключем IssueService.
        /// </summary>
        /// <param name="request">идентификатор возвращенный при создании ключа</param>
        /// <exception cref="AggregateException" />
        /// <returns>ключ для запроса в комондный сервис</returns>
        Task<OperationResult<ResolvedApiKeyDto>> ResolveApiKeyAsync(ResolveKeyRequest request, TimeSpan? timeout = default);

        /// <summary>
        /// Получить данные владельца.
        /// Массив возвращается крипторанным ключем IssueService.
        /// Поддержка ключей формата sbapiv2
        /// Будет ходить в пду, чтобы запросить ключ в кэш
        /// </summary>
        /// <param name="request">идентификатор возвращенный при создании ключа</param>
        /// <exception cref="AggregateException" />
        /// <returns>ключ для запроса в комондный сервис</returns>
        Task<OperationResult<ResolvedApiKey>> ResolveApiKeyAsync(
            ResolveKeyRequestV2 request, TimeSpan? timeout = default);

        /// <summary>
        /// Получить данные клиента по идентификатору
        /// Массив возвращается крипторанным ключем IssueService
        /// </summary>
        Task<OperationResult<ClientInfo>> ResolveClientAsync(
            ResolveClientRequest request, TimeSpan? timeout = default);
    }

}
