using System;
using System.Threading.Tasks;
using Portal.ApiKeys.Responses;
using Portal.Common;

namespace Portal.ApiKeys
{
    /// <summary>
    /// Unlike claims, scopes are addressed by request objects, even for Get and Delete.
    /// </summary>
    public interface IScopesClient
    {
        /// <summary>
        /// Создать скоуп
        /// </summary>
        /// <param name="request">Данные для создания скоупа</param>
        /// <exception cref="AggregateException" />
        Task<OperationResult> CreateAsync(CreateScopeRequest request, TimeSpan? timeout = default);

        /// <summary>
        /// Получить информацию о скоупе
        /// </summary>
        /// <param name="request">Имя скоупа для получения</param>
        /// <exception cref="AggregateException" />
        Task<OperationResult<ScopeDto>> GetAsync(GetScopeRequest request, TimeSpan? timeout = default);
     
        /// <summary>
        /// Изменить скоуп
        /// </summary>
        /// <exception cref="AggregateException" />
        Task<OperationResult> PatchAsync(PatchScopeRequest request, TimeSpan? timeout = default);
     
        /// <summary>
        /// Удалить скоуп
        /// </summary>
        /// <param name="request">Имя скоупа для удаления</param>
        /// <exception cref="AggregateException" />
        Task<OperationResult> DeleteAsync(DeleteScopeRequest request, TimeSpan? timeout = default);

        /// <summary>
        /// Получить информацию о списке скоунов
        /// </summary>
        /// <param name="request">Список имен скоупов для получения</param>
        /// <exception cref="AggregateException" />
        Task<OperationResult<SearchResponse<ScopeDto>>> GetBatchAsync(GetScopeBatchRequest request, TimeSpan? timeout = default);

        /// <summary>
        /// Найти скоуп по фильтру
        /// </summary>
        /// <exception cref="AggregateException" />
        Task<OperationResult<SearchResponse<ScopeDto>>> SearchAsync(SearchScopesRequest request,
            TimeSpan? timeout = default);
    }
}
