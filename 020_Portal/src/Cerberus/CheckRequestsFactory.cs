/*
 * Builds the three access-check POST requests, each pairing a fixed check path from CerberusPaths
 * with the caller's request object as the body. All three use one RequestBuilderFactory created
 * from the authentication provider. Unlike the other factories, these calls pass no session id to
 * CreateRequestBuilderWithSessionId.
 */
using Portal.Common;
using Portal.DataModel.Cerberus;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Cerberus
{
    internal class CheckRequestsFactory
    {
        private readonly RequestBuilderFactory builderFactory;

        /// <summary>
        /// One builder factory per instance, reused for every request this factory creates.
        /// </summary>
        public CheckRequestsFactory(IAuthenticationProvider authProvider) => builderFactory = new RequestBuilderFactory(authProvider);

        /// <summary>
        /// The whole request object becomes the body; how it is serialized is left to SetBody.
        /// </summary>
        public Request CheckAccess(CheckSubjectAccessRequest request) =>
            builderFactory.CreateRequestBuilderWithSessionId(
                                                             "POST",
                                                             CerberusPaths.CheckAccess
                                                            )
                          .SetBody(request)
                          .Build();

        public Request CheckOperations(CheckSubjectOperationsRequest request) =>
            builderFactory.CreateRequestBuilderWithSessionId(
                                                             "POST",
                                                             CerberusPaths.CheckOperations
                                                            )
                          .SetBody(request)
                          .Build();

        public Request CheckObjects(CheckSubjectObjectsRequest request) =>
            builderFactory.CreateRequestBuilderWithSessionId(
                                                                  "POST",
                                                                  CerberusPaths.CheckObjects
                                                             )
                          .SetBody(request)
                          .Build();
    }
}
