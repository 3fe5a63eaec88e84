/*
 * Builds requests for user groups and their membership. Each method picks a verb and a
 * RequisitesPaths path, lets the shared builder factory take the optional session id, then adds
 * query options or a body before Build. A group itself lives at
 * "requisites/v1.6/users/groups/{groupId}" and its members at
 * "requisites/v1.6/groups/{groupId}/users". A single membership lives at
 * "requisites/v1.6/users/{userId}/groups/{groupId}", which PUT adds and DELETE removes, both
 * without a body.
 */
using System;
using Portal.Common;
using Portal.Requisites.Requests;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Requisites
{
    /// <summary>
    /// Create, patch, delete and get all address the same group path text: get goes through
    /// GroupOfUsers and the others through UsersGroup. Patch wraps the content as { Content } in
    /// the body, while PatchUserRequest sends the content as the body itself, so the two patch
    /// bodies have different shapes. Search sends no ignoredeleted flag, and the members lookup
    /// sends it only when the request's flag is non-null. The batch call takes a BatchGetRequest,
    /// with filter and fields in the query, { Ids } in the body and no ignore flags.
    /// </summary>
    internal class UserGroupsRequestFactory
    {
        /// <summary>
        /// Created once in the constructor; every method builds through it.
        /// </summary>
        private readonly RequestBuilderFactory builderFactory;

        /// <summary>
        /// The authentication provider is used only to create the builder factory; the class keeps
        /// no other reference to it.
        /// </summary>
        public UserGroupsRequestFactory(IAuthenticationProvider authenticationProvider) 
            => builderFactory = new RequestBuilderFactory(authenticationProvider);

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request SearchUserGroupsRequest(SearchRequest request, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Get, RequisitesPaths.AllUserGroups, sessionId)
                .SetSearchRequest(request)
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request CreateGroupRequest(CreateGroupRequest request, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Put, RequisitesPaths.UsersGroup(request.GroupId), sessionId)
                .SetBody(new { request.Requisites })
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request PatchGroupRequest(PatchGroupRequest request, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Patch, RequisitesPaths.UsersGroup(request.GroupId), sessionId)
                .SetFilter(request.Filter)
                .SetBody(new { request.Content })
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request DeleteGroupRequest(Guid groupId, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Delete, RequisitesPaths.UsersGroup(groupId), sessionId)
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request PutUserInGroupRequest(Guid userId, Guid groupId, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Put, RequisitesPaths.GroupOfUser(userId, groupId), sessionId)
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request RemoveUserFromGroupRequest(Guid userId, Guid groupId, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Delete, RequisitesPaths.GroupOfUser(userId, groupId), sessionId)
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request GetUsersInGroupRequest(GetUsersInGroupRequest getUsersInGroupRequest, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Get, RequisitesPaths.UsersInGroup(getUsersInGroupRequest.GroupId), sessionId)
                .SetIgnoreDeletionFlag(getUsersInGroupRequest.IgnoreDeletedFlag)
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request GetGroupsOfUserRequest(Guid userId, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Get, RequisitesPaths.GroupsOfUser(userId), sessionId)
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request GetUserGroupRequest(Guid groupId, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Get, RequisitesPaths.GroupOfUsers(groupId), sessionId)
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request BatchGetUserGroups(BatchGetRequest request, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Post, RequisitesPaths.UserGroupsBatch, sessionId)
                .SetFilter(request.Filter)
                .SetFields(request.Fields)
                .SetBody(new { request.Ids })
                .Build();
    }
}
