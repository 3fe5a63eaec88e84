/*
 * Builds the GET, POST and DELETE requests that read, set and reset auth constraints. Each public
 * method first switches on the request's target. Only a ServiceTarget is handled; any other target
 * throws ArgumentOutOfRangeException before a request is built. All three then share one helper,
 * which aims at cerberus/v2.3/constraints/auth and adds the service and target type as query
 * parameters. Only the set request carries a body.
 */
using System;
using Portal.Common;
using Portal.Common.CerberusV2_1;

using CerberusConstraints = Portal.DataModel.Cerberus;

using Vostok.Clusterclient.Core.Model;

namespace Portal.CerberusV2
{
    internal class ConstraintsRequestsFactory
    {
        private readonly RequestBuilderFactory builderFactory;

        public ConstraintsRequestsFactory(IAuthenticationProvider authProvider)
        {
            builderFactory = new RequestBuilderFactory(authProvider);
        }

        /// <summary>
        /// The get and reset methods take the older DataModel.Cerberus request types, while
        /// SetAuthConstraints takes the CerberusV2_1 type.
        /// </summary>
        public Request GetAuthConstraints(CerberusConstraints.GetAuthConstraintsRequest request, string sessionId)
        {
            switch (request.Target)
            {
                case CerberusConstraints.ServiceTarget serviceTarget:
                    return CreateServiceRequestBuilder("GET", request.Service, serviceTarget, sessionId)
                        .Build();
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public Request SetAuthConstraints(SetAuthConstraintsRequest request, string sessionId)
        {
            switch (request.Target)
            {
                case CerberusConstraints.ServiceTarget serviceTarget:
                    // The whole set request, including its target and service, is serialized as
                    // the body in addition to the query parameters.
                    return CreateServiceRequestBuilder("POST", request.Service, serviceTarget, sessionId)
                        .SetBody(request)
                        .Build();
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public Request ClearAuthConstraints(CerberusConstraints.ResetAuthConstraintsRequest request, string sessionId)
        {
            switch (request.Target)
            {
                case CerberusConstraints.ServiceTarget serviceTarget:
                    return CreateServiceRequestBuilder("DELETE", request.Service, serviceTarget, sessionId)
                        .Build();
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The target type's enum name is lower-cased into the target parameter, so a type named
        /// Service becomes "service". The verb decides which operation the shared path performs.
        /// </summary>
        private ClientEx.Common.ClusterClient.RequestBuilder CreateServiceRequestBuilder(string httpVerb, string service, CerberusConstraints.ServiceTarget target, string sessionId)
        {
            var path = CerberusPaths.Constraints.Auth;

            return builderFactory
                .CreateRequestBuilderWithSessionId(httpVerb, path, sessionId)
                .AppendToQuery(CerberusPaths.Parameters.Service, service)
                .AppendToQuery(CerberusPaths.Parameters.Target, target.Type.ToString().ToLowerInvariant());
        }
    }
}
