using System;
using System.Threading.Tasks;
using Portal.ApiKeys.Responses;
using Portal.Common;

namespace Portal.ApiKeys
{
    /// <summary>
    /// Client lifecycle operations. Archive and Restore are a reversible pair, separate from
    /// Delete.
    /// </summary>
    public interface IClientsClient
    {
        /// <summary>
        /// Создать клиента
        /// </summary>
        /// <param name="request">Данные для создания клиента</param>
        /// <exception cref="AggregateException" />
        /// <returns>Id клиента и api ключ</returns>
        Task<OperationResult<CreatedClientResponse>> CreateAsync(CreateClientRequest request, TimeSpan? timeout = default);

        /// <summary>
        /// Изменить клиента
        /// </summary>
        /// <param name="request">Данные для изменения клиента</param>
        /// <exception cref="AggregateException" />
        Task<OperationResult> PatchClientAsync(PatchClientRequest request, TimeSpan? timeout = default);

        /// <summary>
        /// Claims, attributes, OIDC settings and scopes each have their own patch call, so one call
        /// changes only one of them.
        /// </summary>
        Task<OperationResult> PatchClaimsAsync(PatchClientClaimsRequest request, TimeSpan? timeout = default);

        Task<OperationResult> PatchAttributesAsync(PatchClientAttributesRequest request, TimeSpan? timeout = default);

        /// <summary>
        /// Добавить или удалить публичные ключи OidcSettings 
        /// </summary>
        Task<OperationResult> PatchOidcSettingsAsync(PatchClientOidcSettingsRequest request,
            TimeSpan? timeout = default);

        Task<OperationResult> PatchOidcScopesAsync(PatchClientOidcScopesRequest request, TimeSpan? timeout = default);
        
        /// <summary>
        /// Архивировать клиента
        /// </summary>
        /// <exception cref="AggregateException" />
        Task<OperationResult> ArchiveAsync(ArchiveClientRequest request, TimeSpan? timeout = default);

        /// <summary>
        /// Разархивировать клиента
        /// </summary>
        /// <exception cref="AggregateException" />
        Task<OperationResult> RestoreAsync(RestoreClientRequest request, TimeSpan? timeout = default);

        /// <summary>
        /// Получить информацию о клиенте
        /// </summary>
        /// <param name="clientId">Id клиента</param>
        /// <exception cref="AggregateException" />
        Task<OperationResult<ClientDto>> GetAsync(Guid clientId, TimeSpan? timeout = null);

        /// <summary>
        /// Separate from ArchiveAsync, and RestoreAsync here is paired only with archiving.
        /// </summary>
        Task<OperationResult> DeleteAsync(DeleteClientRequest request, TimeSpan? timeout = default);

        /// <summary>
        /// Поиск клиентов
        /// </summary>
        Task<OperationResult<SearchResponse<ClientDto>>> SearchAsync(SearchClientsRequest request,
            TimeSpan? timeout = default);

        /// <summary>
        /// Возвращает клиентов по api ключу
        /// </summary>
        Task<OperationResult<SearchResponse<ClientDto>>> SearchAsync(SearchClientsByApiKeyRequest request,
            TimeSpan? timeout = default);
    }
}
