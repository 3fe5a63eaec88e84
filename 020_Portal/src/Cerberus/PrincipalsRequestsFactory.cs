/*
 * Builds principal search and listing requests: by role, by permission, by permitted objects, by
 * free-text query, and by service. Each method opens a builder on a fixed or service-scoped path
 * from CerberusPaths. Required query parameters are appended first, and optional ones only when
 * they carry a value. Principal types are sent lowercased, either as a single value or as a
 * repeated parameter through AppendToQueryMany. The permission search also checks the runtime
 * subtype of the request to add an operations-group or operation filter, and throws when that
 * subtype's field is empty.
 */
using System;
using JetBrains.Annotations;
using Portal.ClientEx.Common.ClusterClient;
using Portal.Common;
using Portal.Common.Cerberus;
using Portal.DataModel.Cerberus;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Cerberus
{
    internal class PrincipalsRequestsFactory
    {
        private readonly RequestBuilderFactory builderFactory;

        public PrincipalsRequestsFactory(IAuthenticationProvider authProvider) => builderFactory = new RequestBuilderFactory(authProvider);

        [NotNull]
        public Request SearchPrincipalsWithRoles(SearchPrincipalsRequest request, string sessionId)
        {
            // Service, Take and Skip are always sent; role and principal-type are optional
            // filters.
            var builder =
                builderFactory.CreateRequestBuilderWithSessionId(
                                                                 "GET",
                                                                 CerberusPaths.SearchPrincipalsWithRoles,
                                                                 sessionId)
                           .AppendToQuery("service", request.Service)
                           .AppendToQuery("take",    request.Take)
                           .AppendToQuery("skip",    request.Skip);

            if(!string.IsNullOrEmpty(request.Role))
                builder.AppendToQuery("role", request.Role);
            // Type is nullable; when present, its enum member name is sent in lower case.
            if(request.Type != null)
                builder.AppendToQuery("principal-type", request.Type.Value.ToString().ToLowerInvariant());

            return builder.Build();
        }

        [NotNull]
        public Request SearchPrincipalsWithPermissions(SearchPrincipalsWithPermissionRequest request, string sessionId)
        {
            var builder =
                builderFactory.CreateRequestBuilderWithSessionId(
                                                                 "GET",
                                                                 CerberusPaths.SearchPrincipalsWithPermissions,
                                                                 sessionId)
                              .AppendToQuery("service",    request.Service)
                              .AppendToQuery("take",       request.Take)
                              .AppendToQuery("skip",       request.Skip);

            if(!string.IsNullOrEmpty(request.Object))
                builder.AppendToQuery("object", request.Object);

            if(request.Type != null)
                builder.AppendToQuery("principal-type", request.Type.Value.ToString().ToLowerInvariant());

            // The request's runtime type selects the extra filter. A request of no listed subtype
            // adds no filter and is still built. The first matching case wins.
            switch(request)
            {
                // Job requests send their Job value under the operations-group parameter.
                case SearchPrincipalsWithJobPermissionRequest job:
                    // Empty counts as missing here: an empty Job throws ArgumentNullException, not
                    // only a null one.
                    if(string.IsNullOrEmpty(job.Job))
                        throw new ArgumentNullException(nameof(SearchPrincipalsWithJobPermissionRequest.Job));
                    builder.AppendToQuery("operations-group", job.Job);
                    break;
                case SearchPrincipalsWithOperationsGroupPermissionRequest group:
                    if(string.IsNullOrEmpty(group.OperationsGroup))
                        throw new ArgumentNullException(nameof(SearchPrincipalsWithOperationsGroupPermissionRequest.OperationsGroup));
                    builder.AppendToQuery("operations-group", group.OperationsGroup);
                    break;
                // Operation requests filter by a single operation under the operation parameter
                // instead of operations-group.
                case SearchPrincipalsWithOperationPermissionRequest operation:
                    if(string.IsNullOrEmpty(operation.Operation))
                        throw new ArgumentNullException(nameof(SearchPrincipalsWithOperationPermissionRequest.Operation));
                    builder.AppendToQuery("operation", operation.Operation);
                    break;
            }

            return builder.Build();
        }

        [NotNull]
        public Request SearchPrincipalByPermittedObjects(SearchPrincipalByPermittedObjectsRequest request, string sessionId)
        {
            var builder =
                builderFactory.CreateRequestBuilderWithSessionId(
                                                                 "POST",
                                                                 CerberusPaths.SearchPrincipalByPermittedObjects,
                                                                 sessionId)
                              .AppendToQuery("service", request.Service)
                              .AppendToQuery("take",    request.Take)
                              .AppendToQuery("skip",    request.Skip);

            // With the null-conditional Count, a null or empty PrincipalTypes list makes the
            // comparison false, so no principal-type parameter is sent.
            if(request.PrincipalTypes?.Count > 0)
                builder.AppendToQueryMany("principal-type", request.PrincipalTypes);

            // Unlike the other searches, this one is a POST whose body is the Objects collection.
            builder.SetBody(request.Objects);

            return builder.Build();
        }

        [NotNull]
        public Request SearchPrincipalsByQuery(SearchPrincipalsByQueryRequest request, string sessionId)
        {
            // SearchQuery is always appended. The service is optional here and is sent only when
            // it is non-empty.
            var builder =
                builderFactory.CreateRequestBuilderWithSessionId(
                                                                          "GET",
                                                                          CerberusPaths.Principals,
                                                                          sessionId)
                              .AppendToQuery("query", request.SearchQuery);

            if(!string.IsNullOrEmpty(request.Service))
                builder.AppendToQuery("service", request.Service);

            if(request.PrincipalTypes?.Count > 0)
                builder.AppendToQueryMany("principal-type", request.PrincipalTypes);

            return builder.Build();
        }

        [NotNull]
        public Request GetPrincipals(GetPrincipalsRequest request, string sessionId)
        {
            // The service is part of the path, so only paging and type filters go into the query.
            var builder =
                builderFactory.CreateRequestBuilderWithSessionId(
                                                                 "GET",
                                                                 CerberusPaths.PrincipalsInService(request.Service),
                                                                 sessionId)
                              .AppendToQuery("take", request.Take)
                              .AppendToQuery("skip", request.Skip);

            // Same null-or-empty rule as in the other searches: principal-type is added only when
            // Types has at least one entry.
            if(request.Types?.Count > 0)
                builder.AppendToQueryMany("principal-type", request.Types);

            return builder.Build();
        }
    }
}
