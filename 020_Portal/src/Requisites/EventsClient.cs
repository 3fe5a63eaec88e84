/*
 * Client for the events service. Each public method builds one request through
 * EventsRequestFactory and sends it through the same ClusterClientRequestSender, always with the
 * Sequential1 strategy and this client's log, and returns an OperationResult of the body read as
 * the given type. The sender is built once in the constructor with the Events response handler,
 * the settings' default timeout and the optional underlying cluster setup, so every call shares
 * that configuration. The methods fall into per-entity event feeds, all-entity feeds, detailed
 * feeds and snapshots. Only the detailed feeds replace a null timeout with their own two-minute
 * default.
 */
using System;
using System.Threading.Tasks;
using Portal.Common;
using Portal.DataModel.Requisites.Entities;
using Vostok.Clusterclient.Core.Model;
using Vostok.Logging.Abstractions;
using Portal.ClientEx.Common.PortalClient;
using Portal.ClientEx.Common.ClusterClient;
using Vostok.Tracing.Abstractions;

namespace Portal.Requisites
{
    internal class EventsClient : IEventsClient
    {
        /// <summary>
        /// Set to two minutes in the constructor. It is read only by the three detailed-event
        /// methods, and only when their caller passes no timeout.
        /// </summary>
        private readonly TimeSpan defaultTimeoutForDetailed;
        /// <summary>
        /// Receives the settings' AuthProvider. Every request this client sends is built here, so
        /// request paths and parameters come from the factory, not from this class.
        /// </summary>
        private readonly EventsRequestFactory factory;
        /// <summary>
        /// The only sender. Whatever it does with a null timeout applies to every non-detailed
        /// method, since those pass the caller's value through unchanged.
        /// </summary>
        private readonly ClusterClientRequestSender sender;
        private readonly ILog log;

        internal EventsClient(
            ClientSettings settings,
            IClusterClientFactory clusterClientFactory)
        {
            // The same log goes to the sender at construction and again with each SendAsync call.
            log = settings.VostokLog;
            factory = new EventsRequestFactory(settings.AuthProvider);
            // The underlying setup is optional. When UnderlyingClientSettings is null, the
            // null-conditional passes null instead of calling ToClusterClientSetup.
            sender = new ClusterClientRequestSender(
                clusterClientFactory,
                ServiceResponseHandlerFactory.HandlerFor(ServiceType.Events),
                settings.DefaultTimeout,
                log,
                settings.UnderlyingClientSettings?.ToClusterClientSetup());
            // Fixed value, not taken from settings. It does not depend on settings.DefaultTimeout.
            defaultTimeoutForDetailed = TimeSpan.FromMinutes(2);
        }

        /// <summary>
        /// Events of a single user, selected by userId and filtered by request. A null timeout is
        /// forwarded as null.
        /// </summary>
        public Task<OperationResult<EventsResponse<RequisitesEvent>>> GetUserEventsAsync(
            Guid userId,
            EventsRequest request,
            TimeSpan? timeout = default,
            string sessionId = null)
        {
            Request resultRequest = factory.UserEventsRequest(userId, request);
            // The type argument decides how the response body is deserialized. Here the body is
            // read as a page of RequisitesEvent.
            return sender.SendAsync<EventsResponse<RequisitesEvent>>(
                resultRequest,
                RequestStrategy.Sequential1,
                log,
                timeout);
        }

        /// <summary>
        /// Same flow as the user feed, but the factory builds an organization request from
        /// organizationId.
        /// </summary>
        public Task<OperationResult<EventsResponse<RequisitesEvent>>> GetOrganizationEventsAsync(
            Guid organizationId,
            EventsRequest request,
            TimeSpan? timeout = default,
            string sessionId = null)
        {
            Request resultRequest = factory.OrganizationEventsRequest(organizationId, request);
            return sender.SendAsync<EventsResponse<RequisitesEvent>>(
                resultRequest,
                RequestStrategy.Sequential1,
                log,
                timeout);
        }

        /// <summary>
        /// Group feeds take no sessionId parameter. Otherwise they follow the same build-then-send
        /// pattern.
        /// </summary>
        public Task<OperationResult<EventsResponse<RequisitesEvent>>> GetUserGroupEventsAsync(
            Guid userGroupId,
            EventsRequest request,
            TimeSpan? timeout = default)
        {
            Request resultRequest = factory.UserGroupEventsRequest(userGroupId, request);
            return sender.SendAsync<EventsResponse<RequisitesEvent>>(
                resultRequest,
                RequestStrategy.Sequential1,
                log,
                timeout);
        }

        public Task<OperationResult<EventsResponse<RequisitesEvent>>> GetOrganizationGroupEventsAsync(
            Guid organizationGroupId,
            EventsRequest request,
            TimeSpan? timeout = default)
        {
            // The factory method here is OrganizationGroupEventRequest, in singular form, unlike
            // the other factory calls.
            Request resultRequest = factory.OrganizationGroupEventRequest(organizationGroupId, request);
            return sender.SendAsync<EventsResponse<RequisitesEvent>>(
                resultRequest,
                RequestStrategy.Sequential1,
                log,
                timeout);
        }

        /// <summary>
        /// All-entities feeds take no id. The EventsRequest alone limits what is returned.
        /// </summary>
        public Task<OperationResult<EventsResponse<RequisitesEvent>>> GetUsersEventsAsync(
            EventsRequest request,
            TimeSpan? timeout = null,
            string sessionId = null)
        {
            Request resultRequest = factory.AllUsersEventsRequest(request);
            return sender.SendAsync<EventsResponse<RequisitesEvent>>(
                resultRequest,
                RequestStrategy.Sequential1,
                log,
                timeout);
        }

        /// <summary>
        /// Returns RequisitesDetailedEvent items instead of RequisitesEvent.
        /// </summary>
        public Task<OperationResult<EventsResponse<RequisitesDetailedEvent>>> GetUsersDetailedEventsAsync(
            EventsRequest request,
            TimeSpan? timeout = null,
            string sessionId = null)
        {
            Request resultRequest = factory.AllUsersDetailedEventsRequest(request);
            return sender.SendAsync<EventsResponse<RequisitesDetailedEvent>>(
                resultRequest,
                RequestStrategy.Sequential1,
                log,
                timeout ?? defaultTimeoutForDetailed);
        }

        public Task<OperationResult<EventsResponse<RequisitesEvent>>> GetOrganizationsEventsAsync(
            EventsRequest request,
            TimeSpan? timeout = null,
            string sessionId = null)
        {
            Request resultRequest = factory.AllOrganizationsEventsRequest(request);
            return sender.SendAsync<EventsResponse<RequisitesEvent>>(
                resultRequest,
                RequestStrategy.Sequential1,
                log,
                timeout);
        }

        /// <summary>
        /// Detailed organization feed. It uses the same two-minute fallback as the other detailed
        /// feeds.
        /// </summary>
        public Task<OperationResult<EventsResponse<RequisitesDetailedEvent>>> GetOrganizationsDetailedEventsAsync(
            EventsRequest request,
            TimeSpan? timeout = null,
            string sessionId = null)
        {
            Request resultRequest = factory.AllOrganizationsDetailedEventsRequest(request);
            return sender.SendAsync<EventsResponse<RequisitesDetailedEvent>>(
                resultRequest,
                RequestStrategy.Sequential1,
                log,
                timeout ?? defaultTimeoutForDetailed);
        }

        public Task<OperationResult<EventsResponse<RequisitesEvent>>> GetOrganizationGroupsEventsAsync(
            EventsRequest request,
            TimeSpan? timeout = null,
            string sessionId = null)
        {
            Request resultRequest = factory.AllOrganizationGroupsEventsRequest(request);
            return sender.SendAsync<EventsResponse<RequisitesEvent>>(
                resultRequest,
                RequestStrategy.Sequential1,
                log,
                timeout);
        }

        /// <summary>
        /// Detailed organization-group feed. It also falls back to two minutes when no timeout is
        /// given.
        /// </summary>
        public Task<OperationResult<EventsResponse<RequisitesDetailedEvent>>> GetOrganizationGroupsDetailedEventsAsync(
            EventsRequest request,
            TimeSpan? timeout = null,
            string sessionId = null)
        {
            Request resultRequest = factory.AllOrganizationGroupsDetailedEventsRequest(request);
            return sender.SendAsync<EventsResponse<RequisitesDetailedEvent>>(
                resultRequest,
                RequestStrategy.Sequential1,
                log,
                timeout ?? defaultTimeoutForDetailed);
        }

        public Task<OperationResult<EventsResponse<RequisitesEvent>>> GetUserGroupsEventsAsync(
            EventsRequest request,
            TimeSpan? timeout = null,
            string sessionId = null)
        {
            Request resultRequest = factory.AllUserGroupsEventsRequest(request);
            return sender.SendAsync<EventsResponse<RequisitesEvent>>(
                resultRequest,
                RequestStrategy.Sequential1,
                log,
                timeout);
        }

        /// <summary>
        /// Detailed user-group feed. Like the other detailed feeds, it uses the two-minute
        /// fallback.
        /// </summary>
        public Task<OperationResult<EventsResponse<RequisitesDetailedEvent>>> GetUserGroupsDetailedEventsAsync(
            EventsRequest request,
            TimeSpan? timeout = null,
            string sessionId = null)
        {
            Request resultRequest = factory.AllUserGroupsDetailedEventsRequest(request);
            return sender.SendAsync<EventsResponse<RequisitesDetailedEvent>>(
                resultRequest,
                RequestStrategy.Sequential1,
                log,
                timeout ?? defaultTimeoutForDetailed);
        }

        /// <summary>
        /// Representatives have their own event type, so the body is read as RepresentativesEvent
        /// rather than RequisitesEvent.
        /// </summary>
        public Task<OperationResult<EventsResponse<RepresentativesEvent>>> GetRepresentativesEventsAsync(
            EventsRequest request,
            TimeSpan? timeout = null,
            string sessionId = null)
        {
            Request resultRequest = factory.RepresentativesEventsRequest(request);
            return sender.SendAsync<EventsResponse<RepresentativesEvent>>(
                resultRequest,
                RequestStrategy.Sequential1,
                log,
                timeout);
        }

        /// <summary>
        /// Snapshot methods take a SnapshotRequest and return one snapshot object rather than an
        /// events page. User, organization and both group kinds share the RequisitesSnapshot type.
        /// </summary>
        public Task<OperationResult<RequisitesSnapshot>> GetUserSnapshotAsync(
            SnapshotRequest request,
            TimeSpan? timeout = null)
        {
            Request resultRequest = factory.UserSnapshotRequest(request);
            return sender.SendAsync<RequisitesSnapshot>(
                resultRequest,
                RequestStrategy.Sequential1,
                log,
                timeout);
        }

        public Task<OperationResult<RequisitesSnapshot>> GetOrganizationSnapshotAsync(
            SnapshotRequest request,
            TimeSpan? timeout = null)
        {
            Request resultRequest = factory.OrganizationSnapshotRequest(request);
            return sender.SendAsync<RequisitesSnapshot>(
                resultRequest,
                RequestStrategy.Sequential1,
                log,
                timeout);
        }

        /// <summary>
        /// The only snapshot read as RepresentativeSnapshot.
        /// </summary>
        public Task<OperationResult<RepresentativeSnapshot>> GetRepresentativeSnapshotAsync(
            SnapshotRequest request,
            TimeSpan? timeout = null)
        {
            Request resultRequest = factory.RepresentativeSnapshotRequest(request);
            return sender.SendAsync<RepresentativeSnapshot>(
                resultRequest,
                RequestStrategy.Sequential1,
                log,
                timeout);
        }

        public Task<OperationResult<RequisitesSnapshot>> GetUserGroupSnapshotAsync(
            SnapshotRequest request,
            TimeSpan? timeout = null)
        {
            Request resultRequest = factory.UserGroupSnapshotRequest(request);
            return sender.SendAsync<RequisitesSnapshot>(
                resultRequest,
                RequestStrategy.Sequential1,
                log,
                timeout);
        }

        public Task<OperationResult<RequisitesSnapshot>> GetOrganizationGroupSnapshotAsync(
            SnapshotRequest request,
            TimeSpan? timeout = null)
        {
            Request resultRequest = factory.OrganizationGroupSnapshotRequest(request);
            return sender.SendAsync<RequisitesSnapshot>(
                resultRequest,
                RequestStrategy.Sequential1,
                log,
                timeout);
        }
    }
}
