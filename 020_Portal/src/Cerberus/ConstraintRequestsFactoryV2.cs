/*
 * Builds v2.0 auth-constraint requests against one fixed URL, choosing the service and target
 * through query parameters instead of the path. Each public method pattern-matches the request's
 * Target. Only ServiceTarget is handled; any other value, including null, throws
 * ArgumentOutOfRangeException. The GET, POST and DELETE variants share CreateServiceRequestBuilder
 * and differ only in verb, and only the POST carries the request as its body.
 */
using System;
using JetBrains.Annotations;
using Portal.ClientEx.Common.ClusterClient;
using Portal.Common;
using Portal.DataModel.Cerberus;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Cerberus
{
    internal class ConstraintRequestsFactoryV2
    {
        private readonly RequestBuilderFactory builderFactory;

        public ConstraintRequestsFactoryV2(IAuthenticationProvider authProvider) =>
            builderFactory = new RequestBuilderFactory(authProvider);

        [NotNull]
        public Request GetAuthConstraints(GetAuthConstraintsRequest request, string sessionId)
        {
            switch(request.Target)
            {
                // A null Target does not match the type pattern, so it falls through to the
                // default case.
                case ServiceTarget target: return CreateServiceRequestBuilder("GET", request.Service, target, sessionId).Build();

                default: throw new ArgumentOutOfRangeException();
            }
        }

        [NotNull]
        public Request SetAuthConstraints(SetAuthConstraintsRequest request, string sessionId)
        {
            switch(request.Target)
            {
                // The whole request is serialized as the body, even though service and target are
                // already in the query.
                case ServiceTarget target: return CreateServiceRequestBuilder("POST", request.Service, target, sessionId).SetBody(request).Build();

                default: throw new ArgumentOutOfRangeException();
            }
        }

        [NotNull]
        public Request ClearAuthConstraints(ResetAuthConstraintsRequest request, string sessionId)
        {
            switch(request.Target)
            {
                case ServiceTarget target: return CreateServiceRequestBuilder("DELETE", request.Service, target, sessionId).Build();

                default: throw new ArgumentOutOfRangeException();
            }
        }

        private RequestBuilder CreateServiceRequestBuilder([NotNull] string httpVerb,
                                                           [NotNull] string service,
                                                           [NotNull] ServiceTarget target,
                                                           [CanBeNull] string sessionId)
        {
            // The query receives the service name first, then the target type's enum name in lower
            // case.
            const string url = "cerberus/v2.0/constraints/auth";

            return builderFactory.CreateRequestBuilderWithSessionId(httpVerb, url, sessionId)
                                 .AppendToQuery("service", service)
                                 .AppendToQuery("target", target.Type.ToString().ToLowerInvariant());
        }
    }
}
