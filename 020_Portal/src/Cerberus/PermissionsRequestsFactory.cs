/*
 * Builds permission requests for roles and principals. It covers reading a role's or a principal's
 * permissions, reading a principal's cumulative permissions, setting permissions for either kind
 * of recipient, and batch lookups. Paths from CerberusPaths carry the role name or the lowercased
 * principal type; the service, principal id and object name go into the query. SetPermissions
 * branches twice: first on the recipient to pick the path, then on the target to decide whether an
 * object name is added. Unsupported variants throw ArgumentOutOfRangeException.
 */
using System;
using JetBrains.Annotations;
using Portal.ClientEx.Common.ClusterClient;
using Portal.Common;
using Portal.DataModel.Cerberus;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Cerberus
{
    internal class PermissionsRequestsFactory
    {
        private readonly RequestBuilderFactory builderFactory;

        public PermissionsRequestsFactory(IAuthenticationProvider authProvider) =>
            builderFactory = new RequestBuilderFactory(authProvider);

        [NotNull]
        public Request GetRolePermissions(GetPermissionsRequest request, [CanBeNull] string sessionId)
        {
            // The role name selects the path and the service is a query parameter. Role viewer in
            // service billing gives GET cerberus/v1.6/roles/viewer/permissions with
            // service=billing.
            var builder =
                CreatePermissionsRequestBuilder(
                                                "GET",
                                                CerberusPaths.RolePermissionsPath(request.Role),
                                                sessionId
                                               )
                   .AppendToQuery("service", request.Service);

            return builder.Build();
        }

        [NotNull]
        public Request SetPermissions(SetPermissionsRequestV2 request, [CanBeNull] string sessionId)
        {
            RequestBuilder builder;

            // The recipient decides the path: a principal is addressed by type plus an optional
            // id, a role by name.
            switch(request.Recipient)
            {
                case PrincipalPermittee permittee:
                    builder =
                        CreatePermissionsRequestBuilder(
                                                        "POST",
                                                        CerberusPaths.PrincipalPermissionsPath(permittee.Principal.Type),
                                                        sessionId
                                                       );

                    // When the id is null or empty, no principal-id is sent, so the request names
                    // only the principal type.
                    if(!string.IsNullOrEmpty(permittee.Principal.Id))
                        builder.AppendToQuery("principal-id", permittee.Principal.Id);

                    break;
                case RolePermittee permittee:
                    builder =
                        CreatePermissionsRequestBuilder(
                                                        "POST",
                                                        CerberusPaths.RolePermissionsPath(permittee.Name),
                                                        sessionId
                                                       );

                    break;
                // Any other recipient kind, or a null recipient, throws before the service or body
                // is added.
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Runs for both recipient kinds. The body is only the Update object, not the whole
            // request.
            builder.AppendToQuery("service", request.Service)
                   .SetBody(request.Update);

            // The target is checked after the body is set. An unsupported target still throws, so
            // no request is returned.
            switch(request.Target)
            {
                // A per-object target adds object-name; WholeServiceTarget adds nothing beyond the
                // service.
                case ObjectByNameTarget byNameTarget:
                    builder.AppendToQuery("object-name", byNameTarget.ObjectName);
                    break;
                case WholeServiceTarget _:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return builder.Build();
        }

        [NotNull]
        public Request GetPrincipalPermissions(GetPrincipalPermissionsRequest request, [CanBeNull] string sessionId)
        {
            var builder =
                CreatePermissionsRequestBuilder("GET",
                                                          CerberusPaths.PrincipalPermissionsPath(request.Principal.Type),
                                                          sessionId)
                   .AppendToQuery("service",        request.Service);

            // Same optional principal-id rule as in SetPermissions.
            if(!string.IsNullOrEmpty(request.Principal.Id))
                builder.AppendToQuery("principal-id", request.Principal.Id);

            return builder.Build();
        }

        [NotNull]
        public Request BatchPrincipalPermissions(BatchPrincipalPermissionsRequest request, [CanBeNull] string sessionId)
        {
            // Only the Principals collection is the body; the batch path names no principal.
            var builder =
                CreatePermissionsRequestBuilder("POST", CerberusPaths.BatchPrincipalPermissionsPath(), sessionId)
                   .AppendToQuery("service", request.Service)
                   .SetBody(request.Principals);

            return builder.Build();
        }

        /// <summary>
        /// This overload shares the name BatchPrincipalPermissions but takes a
        /// BatchRolePermissionsRequest; it posts the Roles collection to the roles batch path.
        /// </summary>
        [NotNull]
        public Request BatchPrincipalPermissions(BatchRolePermissionsRequest request, [CanBeNull] string sessionId)
        {
            var builder =
                CreatePermissionsRequestBuilder("POST", CerberusPaths.BatchRolePermissionsPath(), sessionId)
                   .AppendToQuery("service", request.Service)
                   .SetBody(request.Roles);

            return builder.Build();
        }

        [NotNull]
        public Request GetCumulativePermissions(GetPrincipalPermissionsRequest request, [CanBeNull] string sessionId)
        {
            // Mirrors GetPrincipalPermissions, except the path ends in cumulative-permissions.
            var builder =
                CreatePermissionsRequestBuilder("GET",
                                                          CerberusPaths.PrincipalCumulativePermissionsPath(request.Principal.Type),
                                                          sessionId)
                   .AppendToQuery("service",        request.Service);

            if(!string.IsNullOrEmpty(request.Principal.Id))
                builder.AppendToQuery("principal-id", request.Principal.Id);

            return builder.Build();
        }
        
        private RequestBuilder CreatePermissionsRequestBuilder(
            string                             method,
            string                             path,
            string                             clientSessionId = null) =>
            builderFactory.CreateRequestBuilderWithSessionId(method, path, clientSessionId);
    }
}
