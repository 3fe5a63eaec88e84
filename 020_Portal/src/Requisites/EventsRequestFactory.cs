/*
 * Builds GET requests for the events feeds and snapshots. Each public method picks a path from
 * EventsPaths and passes it, with the caller's EventsRequest or SnapshotRequest, to BuildRequest
 * or BuildSnapshotRequest. Those two start a builder from the RequestBuilderFactory created in the
 * constructor, attach the parameters and build. The factory keeps no per-request state.
 */
using System;
using Portal.ClientEx.Events;
using Portal.Common;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Requisites
{
    internal class EventsRequestFactory
    {
        private readonly RequestBuilderFactory builderFactory;
        private readonly JsonSerializer serializer = JsonSerializer.Instance;

        public EventsRequestFactory(IAuthenticationProvider authenticationProvider)
        {
            // The authentication provider is handed over once, and every request built by this
            // instance goes through that builder factory.
            builderFactory = new RequestBuilderFactory(authenticationProvider);
        }

        public Request UserEventsRequest(Guid userId, EventsRequest eventsRequest)
        {
            // Id-specific feeds append the Guid to the feed path through EventsPaths, then share
            // the same build step as the whole-collection feeds.
            return BuildRequest(EventsPaths.User(userId), eventsRequest);
        }

        public Request UserGroupEventsRequest(Guid userGroupId, EventsRequest eventsRequest)
        {
            return BuildRequest(EventsPaths.UserGroup(userGroupId), eventsRequest);
        }

        public Request RepresentativesEventsRequest(EventsRequest eventsRequest)
        {
            return BuildRequest(EventsPaths.Representatives, eventsRequest);
        }

        public Request OrganizationEventsRequest(Guid organizationId, EventsRequest eventsRequest)
        {
            return BuildRequest(EventsPaths.Organization(organizationId), eventsRequest);
        }

        public Request OrganizationGroupEventRequest(Guid organizationGroupId, EventsRequest eventsRequest)
        {
            return BuildRequest(EventsPaths.OrganizationGroup(organizationGroupId), eventsRequest);
        }

        public Request AllUsersEventsRequest(EventsRequest eventsRequest)
        {
            return BuildRequest(EventsPaths.AllUsers, eventsRequest);
        }

        public Request AllUsersDetailedEventsRequest(EventsRequest eventsRequest)
        {
            // Detailed variants differ only by the "/extended" path suffix; the parameters are
            // attached the same way.
            return BuildRequest(EventsPaths.AllUsersDetailed, eventsRequest);
        }

        public Request AllOrganizationsEventsRequest(EventsRequest eventsRequest)
        {
            return BuildRequest(EventsPaths.AllOrganizations, eventsRequest);
        }

        public Request AllOrganizationsDetailedEventsRequest(EventsRequest eventsRequest)
        {
            return BuildRequest(EventsPaths.AllOrganizationsDetailed, eventsRequest);
        }

        public Request AllUserGroupsEventsRequest(EventsRequest request)
        {
            return BuildRequest(EventsPaths.AllUserGroups, request);
        }

        public Request AllUserGroupsDetailedEventsRequest(EventsRequest request)
        {
            return BuildRequest(EventsPaths.AllUserGroupsDetailed, request);
        }

        public Request AllOrganizationGroupsEventsRequest(EventsRequest request)
        {
            return BuildRequest(EventsPaths.AllOrganizationGroups, request);
        }

        public Request AllOrganizationGroupsDetailedEventsRequest(EventsRequest request)
        {
            return BuildRequest(EventsPaths.AllOrganizationGroupsDetailed, request);
        }

        public Request UserSnapshotRequest(SnapshotRequest request)
        {
            // Snapshot requests go through BuildSnapshotRequest, which attaches SnapshotRequest
            // parameters rather than events ones.
            return BuildSnapshotRequest(EventsPaths.UserSnapshot, request);
        }

        public Request OrganizationSnapshotRequest(SnapshotRequest request)
        {
            return BuildSnapshotRequest(EventsPaths.OrganizationSnapshot, request);
        }

        public Request RepresentativeSnapshotRequest(SnapshotRequest request)
        {
            return BuildSnapshotRequest(EventsPaths.RepresentativeSnapshot, request);
        }

        public Request UserGroupSnapshotRequest(SnapshotRequest request)
        {
            return BuildSnapshotRequest(EventsPaths.UserGroupSnapshot, request);
        }

        public Request OrganizationGroupSnapshotRequest(SnapshotRequest request)
        {
            return BuildSnapshotRequest(EventsPaths.OrganizationGroupSnapshot, request);
        }

        /// <summary>
        /// This method is public, so a caller can request a snapshot for any path, not only the
        /// five above; the path is used exactly as given.
        /// </summary>
        public Request BuildSnapshotRequest(string path, SnapshotRequest request)
        {
            // No session id is added here, unlike OrganizationGroupsRequestFactory, which accepts
            // an optional sessionId.
            return builderFactory.CreateRequestBuilderWithoutSessionId("GET", path)
                                 .SetSnapshotRequest(request)
                                 .Build();
        }

        private Request BuildRequest(string path, EventsRequest request)
        {
            // Same chain as BuildSnapshotRequest, but with SetEventsRequest; the request object is
            // passed on without checks.
            return builderFactory.CreateRequestBuilderWithoutSessionId("GET", path)
                                 .SetEventsRequest(request)
                                 .Build();
        }
    }
}
