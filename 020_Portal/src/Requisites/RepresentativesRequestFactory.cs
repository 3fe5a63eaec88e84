/*
 * Builds requests for representatives, which are addressed by a pair of user id and organization
 * id. Each method takes the pair from a RepresentativeId or from two Guids and turns it into
 * "requisites/v1.6/users/{userId}/organizations/{organizationId}/representative", or into a
 * per-user or per-organization list path. It then passes verb, path and session id to the shared
 * builder factory before adding query options and a body. Create sends { Requisites }, and patch
 * sends the content itself with the filter in the query. Lookups by user or by organization add
 * paging, sorting, filter and fields through SetSearchRequest.
 */
using System;
using Portal.Common;
using Portal.Requisites.Requests;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Requisites
{
    /// <summary>
    /// RequisitesPaths.Representative takes the user id first and the organization id second; both
    /// are Guid, so swapped arguments still compile but yield a different path. Restore and
    /// permanent delete are POSTs to the representative path plus "/restore" or
    /// "/deletePermanently". Unlike the other methods, their sessionId has no default, so callers
    /// must pass it, even as null. The batch request sends { Ids } in the body and, unlike the user
    /// and organization batches, sets no ignorealias flag. Both search methods default
    /// ignoreDeletedFlag to false, so the ignoredeleted parameter is sent unless null is passed.
    /// </summary>
    internal class RepresentativesRequestFactory
    {
        /// <summary>
        /// The class's only field; it is created once in the constructor and shared by every
        /// method.
        /// </summary>
        private readonly RequestBuilderFactory builderFactory;

        /// <summary>
        /// The authentication provider is used only to build this factory; the class keeps no other
        /// reference to it.
        /// </summary>
        public RepresentativesRequestFactory(IAuthenticationProvider authenticationProvider) 
            => builderFactory = new RequestBuilderFactory(authenticationProvider);

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request CreateRepresentativeRequest(Representative representative, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Put, RequisitesPaths.Representative(representative.Id.UserId, representative.Id.OrganizationId), sessionId)
                .SetBody(new { representative.Requisites })
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request GetRepresentativeRequest(Guid userId, Guid organizationId, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Get, RequisitesPaths.Representative(userId, organizationId), sessionId)
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request BatchGetRepresentativesRequest(BatchGetRepresentativesRequest request, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Post, RequisitesPaths.RepresentativesBatch, sessionId)
                .SetFilter(request.Filter)
                .SetFields(request.Fields)
                .SetIgnoreDeletionFlag(request.IgnoreDeletedFlag)
                .SetBody(new { request.Ids })
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request SearchByUserRequest(Guid userId, SearchRequest searchRequest, bool? ignoreDeletedFlag = false, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Get, RequisitesPaths.UserRepresentatives(userId), sessionId)
                .SetSearchRequest(searchRequest)
                .SetIgnoreDeletionFlag(ignoreDeletedFlag)
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request SearchByOrganizationRequest(Guid organizationId, SearchRequest searchRequest, bool? ignoreDeletedFlag = false, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Get, RequisitesPaths.OrganizationRepresentatives(organizationId), sessionId)
                .SetSearchRequest(searchRequest)
                .SetIgnoreDeletionFlag(ignoreDeletedFlag)
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request PatchRepresentativeRequest(PatchRepresentativeRequest request, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Patch, RequisitesPaths.Representative(request.Id.UserId, request.Id.OrganizationId), sessionId)
                .SetFilter(request.Filter)
                .SetBody(request.Content)
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request DeleteRepresentativeRequest(RepresentativeId representativeId, string sessionId = null)
            => builderFactory.CreateRequestBuilderWithSessionId(Http.Delete, RequisitesPaths.Representative(representativeId.UserId, representativeId.OrganizationId), sessionId)
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request RestoreRepresentativeRequest(RepresentativeId representativeId, string sessionId)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Post, RequisitesPaths.Representative(representativeId.UserId, representativeId.OrganizationId) + "/restore", sessionId)
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request DeleteRepresentativePermanentlyRequest(RepresentativeId representativeId, string sessionId)
            => builderFactory.CreateRequestBuilderWithSessionId(Http.Post, RequisitesPaths.Representative(representativeId.UserId, representativeId.OrganizationId) + "/deletePermanently", sessionId)
                .Build();
    }
}
