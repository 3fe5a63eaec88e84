/*
 * Builds the v1.6 constraint requests for a service area: reading all constraints, setting one
 * type, clearing one type and clearing all. Each method takes a path from
 * CerberusPaths.AllConstraints or CerberusPaths.Constraint and opens a builder with its verb and
 * the caller's session id. Only SetConstrains adds a body. GetAll and ResetAll share a path and
 * differ by verb, and so do SetConstrains and ResetOne.
 */
using JetBrains.Annotations;
using Portal.ClientEx.Common.ClusterClient;
using Portal.Common;
using Portal.DataModel.Cerberus;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Cerberus
{
    internal class ConstraintRequestsFactory
    {
        private readonly RequestBuilderFactory builderFactory;

        public ConstraintRequestsFactory(IAuthenticationProvider authProvider) => builderFactory = new RequestBuilderFactory(authProvider);

        [NotNull]
        public Request GetAll(ServiceArea area, string sessionId)
        {
            // A whole-service area maps to services/{service}/constraints; any other area maps to
            // the role's constraints path.
            var url = CerberusPaths.AllConstraints(area);

            var builder = builderFactory.CreateRequestBuilderWithSessionId(
                                                                           "GET",
                                                                           url,
                                                                           sessionId
                                                                          );

            return builder.Build();
        }

        [NotNull]
        public Request SetConstrains(SetConstraintsRequest request, string sessionId)
        {
            // Area and type are read from the request itself, so the path ends in the lowercased
            // constraint type.
            var url = CerberusPaths.Constraint(request.Area, request.Type);

            var builder = builderFactory.CreateRequestBuilderWithSessionId(
                                                                           "POST",
                                                                           url,
                                                                           sessionId
                                                                          );

            // The entire request is sent as the body, including the Area and Type that are already
            // encoded in the URL.
            return builder.SetBody(request)
                          .Build();
        }

        [NotNull]
        public Request ResetOne(ServiceArea area, ConstraintType type, string sessionId)
        {
            // DELETE on the per-type path targets that one constraint type; ResetAll below uses
            // the collection path instead.
            var url = CerberusPaths.Constraint(area, type);

            var builder = builderFactory.CreateRequestBuilderWithSessionId(
                                                                           "DELETE",
                                                                           url,
                                                                           sessionId
                                                                          );

            return builder.Build();
        }

        [NotNull]
        public Request ResetAll(ServiceArea area, string sessionId)
        {
            var url = CerberusPaths.AllConstraints(area);

            var builder = builderFactory.CreateRequestBuilderWithSessionId(
                                                                           "DELETE",
                                                                           url,
                                                                           sessionId
                                                                          );

            return builder.Build();
        }
    }
}
