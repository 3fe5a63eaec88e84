/*
 * Builds object requests scoped to one service: fetch by name, page through all objects, create,
 * update and delete. Every method starts from CreateObjectsRequestBuilder with a path from
 * CerberusPaths, then adds query parameters and, for create and update, the ObjectInfo body.
 * Creation posts to the objects collection. Single objects are identified by the object-name query
 * parameter rather than a path segment: GET uses the objects/by-name path, while PATCH and DELETE
 * use the collection path itself.
 */
using JetBrains.Annotations;
using Portal.ClientEx.Common.ClusterClient;
using Portal.Common;
using Portal.DataModel.Cerberus;
using Portal.DataModel.Cerberus.Entities;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Cerberus
{
    internal class ObjectsRequestsFactory
    {
        private readonly RequestBuilderFactory builderFactory;

        public ObjectsRequestsFactory(IAuthenticationProvider authProvider) => builderFactory = new RequestBuilderFactory(authProvider);

        [NotNull]
        public Request GetObject(GetObjectByNameRequest request, string sessionId)
        {
            // Example: service billing and name report give GET
            // cerberus/v1.6/services/billing/objects/by-name with object-name=report.
            return CreateObjectsRequestBuilder("GET",
                                               CerberusPaths.GetObjectByName(request.Service),
                                               sessionId)
                   .AppendToQuery("object-name", request.Name)
                   .Build();
        }

        [NotNull]
        public Request GetObjects(GetServiceObjectsRequest request, string sessionId)
        {
            // Take and Skip are both added every time, whatever their values.
            return CreateObjectsRequestBuilder("GET",
                                               CerberusPaths.ServiceObjects(request.Service),
                                               sessionId)
                   .AppendToQuery("take", request.Take)
                   .AppendToQuery("skip", request.Skip)
                   .Build();
        }

        [NotNull]
        public Request CreateObject(CreateObjectRequest request, string sessionId)
        {
            // Only ObjectInfo is serialized; the service goes into the path.
            return CreateObjectsRequestBuilder("POST",
                                               CerberusPaths.AddObject(request.Service),
                                               sessionId)
                   .SetBody(request.ObjectInfo)
                   .Build();
        }

        [NotNull]
        public Request UpdateObject(UpdateObjectByNameRequest request, string sessionId)
        {
            // PATCH and DELETE share the collection path with GetObjects and differ from it by
            // verb and by the object-name parameter.
            return CreateObjectsRequestBuilder("PATCH",
                                               CerberusPaths.ServiceObjects(request.Service),
                                               sessionId)
                   .AppendToQuery("object-name", request.Name)
                   .SetBody(request.ObjectInfo)
                   .Build();
        }

        [NotNull]
        public Request DeleteObject(DeleteObjectByNameRequest request, string sessionId)
        {
            return CreateObjectsRequestBuilder("DELETE",
                                               CerberusPaths.ServiceObjects(request.Service),
                                               sessionId)
                   .AppendToQuery("object-name", request.Name)
                   .Build();
        }

        /// <summary>
        /// Forwards method, path and session id to the shared builder factory; the session id
        /// defaults to null.
        /// </summary>
        private RequestBuilder CreateObjectsRequestBuilder(
            string                           method,
            string                           path,
            string                           clientSessionId = null) =>
            builderFactory.CreateRequestBuilderWithSessionId(method, path, clientSessionId);
    }
}
