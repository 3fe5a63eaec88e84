/*
 * Turns authorizator operations into ClusterClient Requests. Every method starts from a builder
 * created for an HTTP method, an AuthorizatorPaths path and the caller's session id. It may add
 * query parameters or a body, then builds. Optional inputs go on the query only when they differ
 * from their default, so a default value is never sent at all.
 */
using System;
using Portal.ClientEx.Common.ClusterClient;
using Portal.Common;
using Portal.DataModel.Authorizator;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Authorizator
{
    internal class AuthorizatorRequestFactory
    {
        private readonly RequestBuilderFactory builderFactory;

        public AuthorizatorRequestFactory(IAuthenticationProvider authProvider)
        {
            builderFactory = new RequestBuilderFactory(authProvider);
        }

        /// <summary>
        /// The container is optional. A null container produces PUT on the object path alone.
        /// </summary>
        public Request BuildCreateObjectRequest(Identifier objectId, Identifier container, string sessionId = null)
        {
            var builder = builderFactory.CreateRequestBuilderWithSessionId("PUT", AuthorizatorPaths.Object(objectId), sessionId);
            if (container != null) builder.AppendToQuery("container", container.ToString());
            return builder.Build();
        }

        public Request BuildDeleteObjectRequest(Identifier objectId, string sessionId = null)
        {
            return builderFactory.CreateRequestBuilderWithSessionId("DELETE", AuthorizatorPaths.Object(objectId), sessionId).Build();
        }

        public Request BuildMigrateObjectRequest(Identifier objectId, Identifier newObjectId, string sessionId = null)
        {
            // Both identifiers travel in the path, for example
            // authorizator/v1.1/{old}/migrateTo/{new}, and no body is set.
            return builderFactory.CreateRequestBuilderWithSessionId("POST", AuthorizatorPaths.Migration(objectId, newObjectId), sessionId).Build();
        }

        public Request BuildGetContainersRequest(Identifier objectId, string sessionId = null)
        {
            return builderFactory.CreateRequestBuilderWithSessionId("GET", AuthorizatorPaths.Bindings(objectId), sessionId).Build();
        }

        public Request BuildBindRequest(Identifier objectId, Identifier containerId, string sessionId = null)
        {
            return builderFactory.CreateRequestBuilderWithSessionId("PUT", AuthorizatorPaths.Binding(objectId, containerId), sessionId).Build();
        }

        public Request BuildUnbindRequest(Identifier objectId, Identifier containerId, string sessionId = null)
        {
            return builderFactory.CreateRequestBuilderWithSessionId("DELETE", AuthorizatorPaths.Binding(objectId, containerId), sessionId).Build();
        }

        public Request BuildGetPermissionsRequest(Identifier objectId, string sessionId = null)
        {
            return builderFactory.CreateRequestBuilderWithSessionId("GET", AuthorizatorPaths.Permissions(objectId), sessionId).Build();
        }

        public Request BuildGetPermissionsForSubjectRequest(Identifier subjectId, Identifier objectId, string sessionId = null)
        {
            // The parameters arrive subject first, but the path puts the object first.
            return builderFactory.CreateRequestBuilderWithSessionId("GET", AuthorizatorPaths.Permission(objectId, subjectId), sessionId).Build();
        }

        public Request BuildBatchGetPermissionsRequest(Identifier[] objectIds, string sessionId = null)
        {
            // The whole identifier array becomes the request body of a POST to the fixed
            // permissions path.
            return builderFactory.CreateRequestBuilderWithSessionId("POST", AuthorizatorPaths.Permissions(), sessionId).SetBody(objectIds).Build();
        }

        public Request BuildDeletePermissionRequest(Identifier objectId, Identifier subjectId, string sessionId = null)
        {
            return builderFactory.CreateRequestBuilderWithSessionId("DELETE", AuthorizatorPaths.Permission(objectId, subjectId), sessionId).Build();
        }

        public Request BuildSetPermissionRequest(Identifier objectId, Identifier subjectId, AuthorizatorAccessLevel accessLevel, string sessionId = null)
        {
            // The access level is always sent, as the "accessLevel" query parameter.
            return builderFactory.CreateRequestBuilderWithSessionId("PUT", AuthorizatorPaths.Permission(objectId, subjectId), sessionId).AppendToQuery("accessLevel", accessLevel).Build();
        }

        public Request BuildCreateAdminRequest(Identifier subjectId, AuthorizatorObjectType type, AuthorizatorAccessLevel accessLevel, string sessionId = null)
        {
            // accessLevel is always appended. Only a non-default objectType is added after it, so
            // a default type yields PUT
            // authorizator/v1.1/permissions/{subject}/admin?accessLevel=… with no objectType.
            var builder = builderFactory.CreateRequestBuilderWithSessionId("PUT", AuthorizatorPaths.AdminPermissions(subjectId), sessionId).AppendToQuery("accessLevel", accessLevel);            
            if (type != default(AuthorizatorObjectType)) builder.AppendToQuery("objectType", type);
            return builder.Build();
        }

        public Request BuildGetAllPermissionsRequest(Identifier subjectId, string sessionId = null)
        {
            var builder = builderFactory.CreateRequestBuilderWithSessionId("GET", AuthorizatorPaths.AllPermissions(subjectId), sessionId);
            return builder.Build();
        }

        public Request BuildDeleteAdminRequest(Identifier subjectId, AuthorizatorObjectType type, string sessionId = null)
        {
            // Same rule as creation: the default objectType is left off the query.
            var builder = builderFactory.CreateRequestBuilderWithSessionId("DELETE", AuthorizatorPaths.AdminPermissions(subjectId), sessionId);
            if (type != default(AuthorizatorObjectType)) builder.AppendToQuery("objectType", type);
            return builder.Build();
        }

        public Request BuildGetAdminPermissionsRequest(Identifier subjectId, AuthorizatorObjectType type, string sessionId = null)
        {
            var builder = builderFactory.CreateRequestBuilderWithSessionId("GET", AuthorizatorPaths.AdminPermissions(subjectId), sessionId);
            if (type != default(AuthorizatorObjectType)) builder.AppendToQuery("objectType", type);
            return builder.Build();
        }

        public Request BuildGetAllAdminPermissionsRequest(Identifier subject, string sessionId = null)
        {
            return builderFactory.CreateRequestBuilderWithSessionId("GET", AuthorizatorPaths.AllAdminPermissions(subject), sessionId).Build();
        }

        /// <summary>
        /// Each filter is added only when it differs from its default. For example, a default
        /// objectType with ReadWrite sends GET authorizator/v1.1/permissions/admins with no query.
        /// </summary>
        public Request BuildGetAdmins(AuthorizatorObjectType objectType, AuthorizatorAccessLevel minimalLevel, string sessionId)
        {
            var builder = builderFactory.CreateRequestBuilderWithSessionId("GET", AuthorizatorPaths.Admins(), sessionId);
            if (objectType != default(AuthorizatorObjectType)) builder.AppendToQuery("objectType", objectType);
            if (minimalLevel != AuthorizatorAccessLevel.ReadWrite) builder.AppendToQuery("accessLevel", minimalLevel);
            return builder.Build();
        }
    }
}
