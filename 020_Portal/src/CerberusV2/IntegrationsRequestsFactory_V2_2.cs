/*
 * Builds the requests for the newer integrations API, all under cerberus/v2.3/integrations: search
 * by Cerberus id, search by types, create, update operations or roles, and delete. Callers get a
 * ready Request from each method. Searches by Cerberus id work out the target id from the
 * request's concrete subtype. Updates use PATCH and send only the Update part of the request.
 * Deletes accept only a Pandora resource target and build the resource path from its id.
 */
using System;
using Portal.Common;
using Portal.DataModel.CerberusV2_2.Entities.Integrations.ExternalTarget;
using Portal.DataModel.CerberusV2_2.Requests.Integrations;
using Portal.DataModel.CerberusV2_2.Requests.Integrations.Create;
using Portal.DataModel.CerberusV2_2.Requests.Integrations.SearchByCerberusId;
using Portal.DataModel.CerberusV2_2.Requests.Integrations.SearchByTypes;
using Portal.DataModel.CerberusV2_2.Requests.Integrations.SetOperations;
using Portal.DataModel.CerberusV2_2.Requests.Integrations.SetRoles;

using PandoraResourceId = Portal.DataModel.CerberusV2_2.Entities.Integrations.PandoraResource.PandoraResourceId;

using Vostok.Clusterclient.Core.Model;

namespace Portal.CerberusV2
{
    internal class IntegrationsRequestsFactory_V2_2
    {
        private readonly RequestBuilderFactory builderFactory;

        public IntegrationsRequestsFactory_V2_2(IAuthenticationProvider authProvider)
        {
            builderFactory = new RequestBuilderFactory(authProvider);
        }

        /// <summary>
        /// The concrete request type decides the target id. An object resource uses its object name
        /// as a string, and a role resource uses its role name. Any other subtype throws
        /// ArgumentOutOfRangeException before a request is built.
        /// </summary>
        public Request SearchByCerberusId(SearchIntegrationsByCerberusIdRequest searchRequest, string sessionId)
        {
            string targetId = searchRequest switch
            {
                SearchIntegrationsPandoraObjectResourceRequest pandoraObjectResource =>
                    pandoraObjectResource.ObjectName.ToString(),
                SearchIntegrationsPandoraRoleResourceRequest pandoraRoleResourceRequest =>
                    pandoraRoleResourceRequest.Role,
                _ => throw new ArgumentOutOfRangeException(nameof(searchRequest))
            };

            // The query carries the service, the external target, the Cerberus target type taken
            // from the request, and the target id worked out above.
            return builderFactory
                .CreateRequestBuilderWithSessionId("GET", CerberusPaths.Integrations.SearchByCerberusId, sessionId)
                .AppendService(searchRequest)
                .AppendExternalTarget(searchRequest)
                .AppendToQuery(CerberusPaths.Parameters.CerberusTargetType, searchRequest.CerberusTargetType)
                .AppendToQuery(CerberusPaths.Parameters.CerberusTargetId, targetId)
                .Build();
        }

        /// <summary>
        /// Searching by types uses POST and sends the whole search request as the body rather than
        /// as query parameters.
        /// </summary>
        public Request SearchByTypes(SearchIntegrationsByTypesRequest searchRequest, string sessionId)
        {
            return builderFactory
                .CreateRequestBuilderWithSessionId("POST", CerberusPaths.Integrations.SearchByTypes, sessionId)
                .SetBody(searchRequest)
                .Build();
        }

        /// <summary>
        /// Unlike the older factory, create adds no service query value; everything travels in the
        /// body.
        /// </summary>
        public Request Create(CreatePandoraResourceIntegrationRequest request, string sessionId) => builderFactory
            .CreateRequestBuilderWithSessionId("POST", CerberusPaths.Integrations.WithPandoraResource, sessionId)
            .SetBody(request)
            .Build();

        /// <summary>
        /// Example: an id of 42 gives PATCH
        /// cerberus/v2.3/integrations/pandora-resource/42/operations with request.Update as the
        /// body. SetRoles works the same way but ends with /roles.
        /// </summary>
        public Request SetOperations(SetPandoraResourceOperationsRequest request, string sessionId) => builderFactory
            .CreateRequestBuilderWithSessionId("PATCH", CerberusPaths.Integrations.Operations(request.Id.Id.ToString()), sessionId)
            .AppendService(request)
            .SetBody(request.Update)
            .Build();

        public Request SetRoles(SetPandoraResourceRolesRequest request, string sessionId) => builderFactory
            .CreateRequestBuilderWithSessionId("PATCH", CerberusPaths.Integrations.Roles(request.Id.Id.ToString()), sessionId)
            .AppendService(request)
            .SetBody(request.Update)
            .Build();

        /// <summary>
        /// The pattern matches the PandoraResourceId alias from the CerberusV2_2 model. A Pandora
        /// id from the older data model would therefore fall into the throwing branch.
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
