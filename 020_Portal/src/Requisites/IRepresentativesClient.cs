/*
 * Declares the asynchronous client contract for representatives: create, get, batch get, search,
 * patch, delete, permanent delete and restore. GetAsync looks a representative up by a separate
 * user Guid and organization Guid, while delete, permanent delete and restore take a single
 * RepresentativeId. Each search comes in two overloads. The obsolete one takes a Guid plus an
 * optional SearchRequest and ignoreDeletedFlag and returns a plain list. The current one takes a
 * SearchRepresentativeRequest and returns a SearchResponse. Every method takes optional timeout
 * and sessionId parameters that default to null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Portal.Common;
using Portal.Requisites.Requests;
using Portal.Requisites.Responses;

namespace Portal.Requisites
{
    /// <summary>
    /// Интерфейс клиента к API представителей.
    /// </summary>
    public interface IRepresentativesClient
    {
        /// <summary>
        /// Создание представителя
        /// </summary>
        Task<OperationResult> CreateAsync(
            Representative representative,
            TimeSpan? timeout = null,
            string sessionId = null);

        /// <summary>
        /// Получение представителя
        /// </summary>
        Task<OperationResult<Representative>> GetAsync(
            Guid userId,
            Guid organizationId,
            TimeSpan? timeout = null,
            string sessionId = null);
        
        /// <summary>
        /// Батчевое получение представителей
        /// </summary>
        Task<OperationResult<IList<Representative>>> BatchGet(
            BatchGetRepresentativesRequest request,
            TimeSpan? timeout = null,
            string sessionId = null);

        /// <summary>
        /// Поиск представителей по пользователю
        /// </summary>
        [Obsolete("Use this method with SearchRepresentativeRequest.")]
        Task<OperationResult<IList<Representative>>> SearchByUserAsync(
            Guid userId,
            SearchRequest request = null,
            TimeSpan? timeout = null,
            string sessionId = null,
            bool? ignoreDeletedFlag = false);

        /// <summary>
        /// Поиск представителей по пользователю
        /// </summary>
        Task<OperationResult<SearchResponse<Representative>>> SearchByUserAsync(SearchRepresentativeRequest request,
            TimeSpan? timeout = null,
            string sessionId = null);

        /// <summary>
        /// Поиск представителей по организации
        /// </summary>
        [Obsolete("Use this method with SearchRepresentativeRequest.")]
        Task<OperationResult<IList<Representative>>> SearchByOrganizationAsync(
            Guid organizationId,
            SearchRequest request = null,
            TimeSpan? timeout = null,
            string sessionId = null,
            bool? ignoreDeletedFlag = false);
        
        /// <summary>
        /// Поиск представителей по организации
        /// </summary>
        Task<OperationResult<SearchResponse<Representative>>> SearchByOrganizationAsync(SearchRepresentativeRequest request,
            TimeSpan? timeout = null,
            string sessionId = null);

        /// <summary>
        /// Патч представителя
        /// </summary>
        Task<PatchResult> PatchAsync(
            PatchRepresentativeRequest request,
            TimeSpan? timeout = null,
            string sessionId = null);

        /// <summary>
        /// Удаление представителя
        /// </summary>
        Task<OperationResult> DeleteAsync(
            RepresentativeId representativeId,
            TimeSpan? timeout = null,
            string sessionId = null);

        /// <summary>
        /// Takes the same RepresentativeId as DeleteAsync and returns a non-generic
        /// OperationResult, so no record data comes back from the call.
        /// </summary>
        Task<OperationResult> DeletePermanentlyAsync(
            RepresentativeId representativeId,
            TimeSpan? timeout = null,
            string sessionId = null);

        /// <summary>
        /// Has the same signature as DeleteAsync, so the RepresentativeId used when deleting is the
        /// one to pass here.
        /// </summary>
        Task<OperationResult> RestoreAsync(
            RepresentativeId representativeId,
            TimeSpan? timeout = null,
            string sessionId = null);
    }
}
