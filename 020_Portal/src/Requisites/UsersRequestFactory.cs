/*
 * Builds requests for user records. Each method passes a verb, a path under
 * "requisites/v1.6/users" and the optional session id to the shared builder factory, then adds
 * query options and a body and calls Build. A single user's id goes into the path. Filters, field
 * lists and the ignoredeleted and ignorealias flags go into the query through the
 * RequestBuilderExtensions helpers. Requisites, patch content, append and remove models, merge
 * rules and batch ids go into the body. The methods mirror those of the organization factory, with
 * user ids in place of organization ids.
 */
using System;
using Portal.Common;
using Portal.Requisites.Requests;
using Vostok.Clusterclient.Core.Model;
using Portal.DataModel.Requisites.Requests.Append;
using Portal.DataModel.Requisites.Requests.Remove;
using PatchUserRequest = Portal.Requisites.PatchUserRequest;

namespace Portal.Requisites
{
    /// <summary>
    /// Soft delete is HTTP DELETE on the user path. Permanent deletion, restore, append, remove,
    /// merge and merge check are POSTs to that path plus "/deletePermanently", "/restore",
    /// "/append", "/remove", "/merge" or "/merge/check". Merge and its check build the same body of
    /// SecondaryUserId, UserRules and RepresentativeRules, with the primary user id only in the
    /// path, so the two differ only in the suffix. Create wraps the requisites as { Requisites },
    /// while patch sends request.Content itself as the body with the filter in the query. The alias
    /// above binds the PatchUserRequest parameter type to Portal.Requisites.PatchUserRequest.
    /// </summary>
    internal class UsersRequestFactory
    {
        /// <summary>
        /// Every method builds through this factory. SearchUsersRequest has no default for
        /// ignoreDeletedFlag, unlike the organization and representative searches, which default to
        /// false. Passing null leaves out the ignoredeleted parameter, while true or false sends it
        /// with that value. GetUserRequest and BatchGetUsersRequest likewise add ignoredeleted and
        /// ignorealias only for non-null values. The batch request puts { Ids } in the body, with
        /// filter and fields in the query.
        /// </summary>
        private readonly RequestBuilderFactory builderFactory;

        /// <summary>
        /// The authentication provider is used only to create the builder factory and is not
        /// stored.
        /// </summary>
        public UsersRequestFactory(IAuthenticationProvider authenticationProvider) 
            => builderFactory = new RequestBuilderFactory(authenticationProvider);

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request CreateUserRequest(User user, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Put, RequisitesPaths.User(user.Id), sessionId)
                .SetBody(new { user.Requisites })
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request GetUserRequest(GetUserRequest getUserRequest, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Get, RequisitesPaths.User(getUserRequest.UserId), sessionId)
                .SetIgnoreDeletionFlag(getUserRequest.IgnoreDeletedFlag)
                .SetIgnoreAliasFlag(getUserRequest.IgnoreAliasHandling)
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request SearchUsersRequest(SearchRequest searchRequest, bool? ignoreDeletedFlag, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Get, RequisitesPaths.AllUsers, sessionId)
                .SetSearchRequest(searchRequest)
                .SetIgnoreDeletionFlag(ignoreDeletedFlag)
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request PatchUserRequest(PatchUserRequest request, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Patch, RequisitesPaths.User(request.UserId), sessionId)
                .SetFilter(request.Filter)
                .SetBody(request.Content)
                .Build();

        /// <param name="request">
        ///         Модель для метода append
        ///         Подробнее в документации v1.7
        /// </param>
        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request AppendToUserRequest(AppendToUserRequest request, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Post, RequisitesPaths.User(request.UserId) + "/append", sessionId)
                .SetFilter(request.Filter)
                .SetBody(request.AppendRequest)
                .Build();

        /// <param name="request">
        ///         Модель для метода remove
        ///         Подробнее в документации v1.7
        /// </param>
        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request RemoveFromUserRequest(RemoveFromUserRequest request, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Post, RequisitesPaths.User(request.UserId) + "/remove", sessionId)
                .SetFilter(request.Filter)
                .SetBody(request.RemoveRequest)
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request DeleteUserRequest(Guid userId, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Delete, RequisitesPaths.User(userId), sessionId)
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request DeleteUserPermanentlyRequest(Guid userId, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Post, RequisitesPaths.User(userId) + "/deletePermanently", sessionId)
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request RestoreUserRequest(Guid userId, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Post, RequisitesPaths.User(userId) + "/restore", sessionId)
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request MergeUsersRequest(MergeUsersRequest request, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Post, RequisitesPaths.User(request.PrimaryUserId) + "/merge", sessionId)
                .SetBody(new {
                    request.SecondaryUserId,
                    UserRules = request.UserRules,
                    RepresentativeRules = request.RepresentativeRules
                })
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request CheckMergeUsersRequest(MergeUsersRequest request, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Post, RequisitesPaths.User(request.PrimaryUserId) + "/merge/check", sessionId)
                .SetBody(new
                {
                    request.SecondaryUserId,
                    UserRules = request.UserRules,
                    RepresentativeRules = request.RepresentativeRules
                })
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request BatchGetUsersRequest(BatchGetCustomizableRequest request, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Post, RequisitesPaths.UsersBatch, sessionId)
                .SetFilter(request.Filter)
                .SetFields(request.Fields)
                .SetIgnoreDeletionFlag(request.IgnoreDeletedFlag)
                .SetIgnoreAliasFlag(request.IgnoreAliasHandling)
                .SetBody(new {request.Ids})
                .Build();
    }
}
