/*
 * Declares the client contract for reading Requisites event feeds and snapshots. Feed methods take
 * an EventsRequest and return an EventsResponse whose items are RequisitesEvent,
 * RequisitesDetailedEvent or RepresentativesEvent. Snapshot methods take a SnapshotRequest and
 * return a snapshot object. Every call is asynchronous, returns an OperationResult and accepts an
 * optional timeout.
 */
using System;
using System.Threading.Tasks;
using Portal.Common;
using Portal.DataModel.Requisites;
using Portal.DataModel.Requisites.Entities;

namespace Portal.Requisites
{
    /// <summary>
    /// The single-entity feeds pass the entity Guid ahead of the EventsRequest, while the plural
    /// feeds read everything from the request. The user and organization forms take an optional
    /// sessionId; the single-group forms take none.
    /// </summary>
    public interface IEventsClient
    {
        /// <summary>
        /// Получить ленту событий пользователя
        /// Имеют доступ: администраторы, график, MyPortal
        /// </summary>
        Task<OperationResult<EventsResponse<RequisitesEvent>>> GetUserEventsAsync(Guid userId, EventsRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Получить ленту событий организации
        /// Имеют доступ: администраторы, график, MyPortal
        /// </summary>
        Task<OperationResult<EventsResponse<RequisitesEvent>>> GetOrganizationEventsAsync(Guid organizationId, EventsRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Получить ленту событий группы пользователей
        /// </summary>
        Task<OperationResult<EventsResponse<RequisitesEvent>>> GetUserGroupEventsAsync(Guid userGroupId, EventsRequest request, TimeSpan? timeout = null);

        /// <summary>
        /// Получить ленту событий группы организаций
        /// </summary>
        Task<OperationResult<EventsResponse<RequisitesEvent>>> GetOrganizationGroupEventsAsync(Guid organizationGroupId, EventsRequest request, TimeSpan? timeout = null);

        /// <summary>
        /// Получить ленту событий пользователей
        /// Имеют доступ: администраторы, график, кабинет сотрудника
        /// </summary>
        Task<OperationResult<EventsResponse<RequisitesEvent>>> GetUsersEventsAsync(EventsRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Получить ленту событий организаций
        /// Имеют доступ: администраторы, график, МКЗ
        /// </summary>
        Task<OperationResult<EventsResponse<RequisitesEvent>>> GetOrganizationsEventsAsync(EventsRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Получить ленту событий групп организаций
        /// </summary>
        Task<OperationResult<EventsResponse<RequisitesEvent>>> GetOrganizationGroupsEventsAsync(EventsRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Получить ленту событий групп пользователей
        /// </summary>
        Task<OperationResult<EventsResponse<RequisitesEvent>>> GetUserGroupsEventsAsync(EventsRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// The detailed feeds mirror the four plural feeds with the same parameters, but return
        /// RequisitesDetailedEvent items.
        /// </summary>
        Task<OperationResult<EventsResponse<RequisitesDetailedEvent>>> GetUsersDetailedEventsAsync(EventsRequest request, TimeSpan? timeout = null, string sessionId = null);

        Task<OperationResult<EventsResponse<RequisitesDetailedEvent>>> GetOrganizationsDetailedEventsAsync(EventsRequest request, TimeSpan? timeout = null, string sessionId = null);

        Task<OperationResult<EventsResponse<RequisitesDetailedEvent>>> GetOrganizationGroupsDetailedEventsAsync(EventsRequest request, TimeSpan? timeout = null, string sessionId = null);

        Task<OperationResult<EventsResponse<RequisitesDetailedEvent>>> GetUserGroupsDetailedEventsAsync(EventsRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// Representative events have their own item type, RepresentativesEvent, and no
        /// single-entity or detailed variant here.
        /// </summary>
        Task<OperationResult<EventsResponse<RepresentativesEvent>>> GetRepresentativesEventsAsync(EventsRequest request, TimeSpan? timeout = null, string sessionId = null);

        /// <summary>
        /// The snapshot methods write their timeout default as default, which for TimeSpan? is
        /// null, the same as the feed methods. None of the snapshot methods takes a sessionId.
        /// </summary>
        Task<OperationResult<RequisitesSnapshot>> GetUserSnapshotAsync(SnapshotRequest request, TimeSpan? timeout = default);

        Task<OperationResult<RequisitesSnapshot>> GetOrganizationSnapshotAsync(SnapshotRequest request, TimeSpan? timeout = default);

        /// <summary>
        /// The representative snapshot returns RepresentativeSnapshot, while the user, organization
        /// and group snapshots share RequisitesSnapshot.
        /// </summary>
        Task<OperationResult<RepresentativeSnapshot>> GetRepresentativeSnapshotAsync(SnapshotRequest request, TimeSpan? timeout = default);

        Task<OperationResult<RequisitesSnapshot>> GetUserGroupSnapshotAsync(SnapshotRequest request, TimeSpan? timeout = default);

        Task<OperationResult<RequisitesSnapshot>> GetOrganizationGroupSnapshotAsync(SnapshotRequest request, TimeSpan? timeout = default);
    }
}
