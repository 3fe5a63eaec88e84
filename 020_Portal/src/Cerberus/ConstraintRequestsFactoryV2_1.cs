/*
 * Builds auth-constraint requests for the v2.3 endpoint, with the same shape as
 * ConstraintRequestsFactoryV2. It uses one fixed URL, sends service and target as query
 * parameters, and lets the verb choose between get, set and clear. The set call takes the
 * SetAuthConstraintsRequest from the CerberusV2_1 namespace and sends it whole as the body. Each
 * public method accepts only a ServiceTarget; any other target, or null, throws
 * ArgumentOutOfRangeException before a builder is created.
 */
using System;
using JetBrains.Annotations;
using Portal.ClientEx.Common.ClusterClient;
using Portal.Common;
using Portal.DataModel.Cerberus;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Cerberus
{
    internal class ConstraintRequestsFactoryV2_1
    {
        private readonly RequestBuilderFactory builderFactory;

        public ConstraintRequestsFactoryV2_1(IAuthenticationProvider authProvider) =>
            builderFactory = new RequestBuilderFactory(authProvider);

        [NotNull]
        public Request GetAuthConstraints(GetAuthConstraintsRequest request,
                                          [CanBeNull] string sessionId)
        {
            switch(request.Target)
            {
                case ServiceTarget target:
                    return CreateServiceRequestBuilder("GET", request.Service, target, sessionId).Build();

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The parameter type is written with its namespace, so this method takes the CerberusV2_1
        /// request rather than whichever SetAuthConstraintsRequest the using directives would
        /// resolve to.
        /// </summary>
        [NotNull]
        public Request SetAuthConstraints(Portal.Common.CerberusV2_1.SetAuthConstraintsRequest request,
                                          [CanBeNull] string sessionId)
        {
            // Dispatch is identical to the get and clear methods: only a ServiceTarget produces a
            // request.
            switch(request.Target)
            {
                case ServiceTarget target:
                    return CreateServiceRequestBuilder("POST", request.Service, target, sessionId)
                        .SetBody(request)
                        .Build();

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        [NotNull]
        public Request ClearAuthConstraints(ResetAuthConstraintsRequest request,
                                            [CanBeNull] string sessionId)
        {
            switch(request.Target)
            {
                case ServiceTarget target:
                    return CreateServiceRequestBuilder("DELETE", request.Service, target, sessionId).Build();

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private RequestBuilder CreateServiceRequestBuilder([NotNull] string httpVerb,
                                                           [NotNull] string service,
                                                           [NotNull] ServiceTarget target,
                                                           [CanBeNull] string sessionId)
        {
            // Differs from ConstraintRequestsFactoryV2 only in this version segment; the query is
            // built the same way.
            const string url = "cerberus/v2.3/constraints/auth";

            return builderFactory.CreateRequestBuilderWithSessionId(httpVerb, url, sessionId)
                                 .AppendToQuery("service", service)
                                 .AppendToQuery("target", target.Type.ToString().ToLowerInvariant());
        }
    }
}
