/*
 * Builds the requests that set, delete, list and check access levels between a permission subject
 * and a set of permission objects, taking every path from RequisitesPaths.Permissions or
 * PermissionsBySubject.
 */
using Portal.Common;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Requisites
{
    /// <summary>
    /// Set is a PUT with { AccessLevel } in the body. Delete passes the search mode as the "mode"
    /// query parameter. Check is a POST to the permissions path plus "/checkAccessLevel", with no
    /// body. Building the path throws for an unsupported subject type or an unmatched object
    /// combination, before any request exists.
    /// </summary>
    internal class PermissionsRequestFactory
    {
        /// <summary>
        /// Created in the constructor; every method here builds through it.
        /// </summary>
        private readonly RequestBuilderFactory builderFactory;

        /// <summary>
        /// The authentication provider is used only to create this builder factory.
        /// </summary>
        public PermissionsRequestFactory(IAuthenticationProvider authenticationProvider) 
            => builderFactory = new RequestBuilderFactory(authenticationProvider);

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request SetPermissionRequest(PermissionSubject subject, PermissionObjects objects, AccessLevel level, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Put, RequisitesPaths.Permissions(subject, objects), sessionId)
                .SetBody(new { AccessLevel = level })
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request DeletePermissionsRequest(PermissionSubject subject, PermissionObjects objects, PermissionSearchMode mode, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Delete, RequisitesPaths.Permissions(subject, objects), sessionId)
                .AppendToQuery("mode", mode)
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request GetPermissionsBySubjectRequest(PermissionSubject subject, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Get, RequisitesPaths.PermissionsBySubject(subject), sessionId)
                .Build();

        /// <param name="sessionId">Идентификатор сессии (используется в методах v1.8)</param>
        public Request CheckAccessLevelRequest(PermissionSubject subject, PermissionObjects objects, string sessionId = null)
            => builderFactory
                .CreateRequestBuilderWithSessionId(Http.Post, RequisitesPaths.Permissions(subject, objects) + "/checkAccessLevel", sessionId)
                .Build();
    }
}
