/*
 * Builds requests for organization groups in the requisites API. Each method chooses an HTTP verb
 * and a path, mostly from RequisitesPaths, and starts a builder with the optional sessionId
 * through the RequestBuilderFactory made in the constructor. It then adds a body or query settings
 * where the operation needs them, and builds. Methods only build requests; sending is left to the
 * caller.
 */
using System;
using System.Collections.Generic;
using Portal.ClientEx.Requisites.Core;
using Portal.Common;
using Portal.Requisites.Requests;
using Portal.Requisites.Requests.Json;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Requisites
{
    internal class OrganizationGroupsRequestFactory
    {
        private readonly RequestBuilderFactory builderFactory;
        
        public OrganizationGroupsRequestFactory(IAuthenticationProvider authenticationProvider)
        {
            builderFactory = new RequestBuilderFactory(authenticationProvider);
        }

        public Request CreateGroupRequest(CreateGroupRequest request, string sessionId = null)
        {
            // PUT to the group's own path. The group id comes from the request, and the requisites
            // travel wrapped in RequisitesJsonRequest.
            return builderFactory.CreateRequestBuilderWithSessionId("PUT", RequisitesPaths.OrganizationsGroup(request.GroupId), sessionId)
                .SetBody(new RequisitesJsonRequest<Requisites>(request.Requisites))
                .Build();
        }

        public Request GetOrganizationGroupRequest(Guid groupId, string sessionId = null)
        {
            // Reading uses GroupOfOrganizations, a different RequisitesPaths member from the
            // OrganizationsGroup used for create, patch and delete.
            return builderFactory.CreateRequestBuilderWithSessionId("GET", RequisitesPaths.GroupOfOrganizations(groupId), sessionId)
                .Build();
        }

        public Request PatchGroupRequest(PatchGroupRequest request, string sessionId = null)
        {
            // The filter is sent with the patch. PatchResponseMapper turns a 412 reply into
            // PatchResult.CreateRejectedByFilter carrying the remote requisites.
            return builderFactory.CreateRequestBuilderWithSessionId("PATCH", RequisitesPaths.OrganizationsGroup(request.GroupId), sessionId)
                .SetFilter(request.Filter)
                .SetBody(new PatchJsonRequest<PatchContent>(request.Content))
                .Build();
        }

        public Request DeleteGroupRequest(Guid groupId, string sessionId = null)
        {
            return builderFactory.CreateRequestBuilderWithSessionId("DELETE", RequisitesPaths.OrganizationsGroup(groupId), sessionId)
                .Build();
        }

        public Request PutOrganizationInGroupRequest(Guid organizationId, Guid groupId, string sessionId = null)
        {
            // Membership is one resource per organization and group pair: PUT adds it, and the
            // same path with DELETE removes it.
            return builderFactory.CreateRequestBuilderWithSessionId("PUT", RequisitesPaths.GroupOfOrganization(organizationId, groupId), sessionId)
                .Build();
        }


        public Request RemoveOrganizationFromGroupRequest(Guid organizationId, Guid groupId, string sessionId = null)
        {
            return builderFactory.CreateRequestBuilderWithSessionId("DELETE", RequisitesPaths.GroupOfOrganization(organizationId, groupId), sessionId)
                .Build();
        }

        public Request GetOrganizationsInGroupRequest(GetOrganizationsInGroupRequest request, string sessionId = null)
        {
            return builderFactory.CreateRequestBuilderWithSessionId("GET", RequisitesPaths.OrganizationsInGroup(request.GroupId), sessionId)
                .SetIgnoreDeletionFlag(request.IgnoreDeletedFlag)
                .Build();
        }

        public Request GetGroupsOfOrganizationRequest(Guid organizationId, string sessionId = null)
        {
            return builderFactory.CreateRequestBuilderWithSessionId("GET", RequisitesPaths.GroupsOfOrganization(organizationId), sessionId)
                .Build();
        }

        public Request SearchOrganizationGroupsRequest(SearchRequest request, string sessionId = null)
        {
            // This path is a literal rather than a RequisitesPaths member, and it fixes the
            // version segment at v1.6.
            return builderFactory.CreateRequestBuilderWithSessionId("GET", "requisites/v1.6/organizations/groups", sessionId)
                .SetSearchRequest(request)
                .Build();
        }

        public Request BatchGetOrganizationGroupsRequest(BatchGetRequest request, string sessionId = null)
        {

            // POST is used for the batch read so the id list can go in the JSON body; the filter
            // and field selection are added alongside it.
            return builderFactory.CreateRequestBuilderWithSessionId("POST", "requisites/v1.6/organizations/groups/batch", sessionId)
                .SetBody(new IdsJsonRequest<IList<Guid>>(request.Ids))
                .SetFilter(request.Filter)
                .SetFields(request.Fields)
                .Build();
        }
}
}
