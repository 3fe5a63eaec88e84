/*
 * Builds requests for the older integrations API, kept alongside IntegrationsRequestsFactory_V2_2
 * and marked Obsolete. Search, Create and SetOperations use the fixed v2.1 paths. Delete builds
 * its path from the current-version Pandora resource path instead. Every method adds the service
 * as a query value.
 */
using System;
using Portal.Common;
using Portal.DataModel.CerberusV2;
using Vostok.Clusterclient.Core.Model;

namespace Portal.CerberusV2
{
    [Obsolete("Используйте модуль Portal.DataModel.CerberusV2_2")]
    public class IntegrationsRequestsFactory
    {
        private readonly RequestBuilderFactory builderFactory;

        public IntegrationsRequestsFactory(IAuthenticationProvider authProvider)
        {
            builderFactory = new RequestBuilderFactory(authProvider);
        }

        /// <summary>
        /// Search takes its filters from the request itself: the service, the Cerberus target and
        /// the external target.
        /// </summary>
        public Request Search(SearchIntegrationsRequest request, string sessionId)
        {
            return builderFactory
                .CreateRequestBuilderWithSessionId("GET", CerberusPaths.Integrations.V2_1.Collection, sessionId)
                    .AppendService(request)
                    .AppendCerberusTarget(request)
                    .AppendExternalTarget(request)
                .Build();
        }

        public Request Create(CreatePandoraResourceIntegrationRequest request, string sessionId)
        {
            return builderFactory
                .CreateRequestBuilderWithSessionId("POST", CerberusPaths.Integrations.V2_1.WithPandoraResource, sessionId)
                    .AppendService(request)
                    .SetBody(request)
                .Build();
        }

        /// <summary>
        /// Example: an id of 42 posts to cerberus/v2.1/integrations/pandora-resource/42/operations.
        /// Only request.Update is sent as the body, not the whole request.
        /// </summary>
        public Request SetOperations(SetPandoraResourceOperationsRequest request, string sessionId)
        {
            return builderFactory
                .CreateRequestBuilderWithSessionId("POST", CerberusPaths.Integrations.V2_1.Operations(request.Id.Id.ToString()), sessionId)
                    .AppendService(request)
                    .SetBody(request.Update)
                .Build();
        }

        /// <summary>
        /// The local function is called while the builder is being created. An unsupported target
        /// therefore throws before any request exists, and the message names the target's Type.
        /// </summary>
        public Request Delete(DeleteIntegrationRequest request, string sessionId)
        {
            string BuildPath() =>
                request.ExternalTarget switch
                {
                    PandoraResourceId pandoraResourceIntegration =>
                        CerberusPaths.Integrations.PandoraResourceWithId(pandoraResourceIntegration.Id.ToString()),
                    _ => throw new ArgumentOutOfRangeException($"Unsupported request with external target type {request.ExternalTarget.Type}")
                };

            return builderFactory
                .CreateRequestBuilderWithSessionId("DELETE", BuildPath(), sessionId)
                .AppendService(request)
                .Build();
        }
    }
}
