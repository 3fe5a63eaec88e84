/*
 * Builds Cerberus requests for managing services, their operations and their admins. Paths come
 * from CerberusPaths.Services, keyed by service name and, for operations, by operation name. Add,
 * patch and operation calls may also send a body. Admin changes identify the principal through
 * principal-type and principal-id query parameters rather than a body. All requests share
 * CreateServiceRequestBuilder, which adds authentication and the caller's session id.
 */
using Portal.ClientEx.Common.ClusterClient;
using Portal.Common;
using Portal.DataModel.CerberusV2;
using Portal.DataModel.Cerberus;
using Portal.DataModel.Cerberus.Entities;
using Vostok.Clusterclient.Core.Model;

namespace Portal.CerberusV2
{
    internal class ServicesRequestsFactory
    {
        private readonly RequestBuilderFactory builderFactory;

        public ServicesRequestsFactory(IAuthenticationProvider authProvider)
        {
            builderFactory = new RequestBuilderFactory(authProvider);
        }

        public Request GetService(string serviceName, string sessionId)
        {
            return CreateServiceRequestBuilder("GET", CerberusPaths.Services.GetService(serviceName), sessionId)
                .Build();
        }

        public Request GetServicesList(string sessionId)
        {
            return CreateServiceRequestBuilder("GET", CerberusPaths.Services.GetServicesList, sessionId)
                .Build();
        }

        /// <summary>
        /// The service name in the path is taken from the same object that is sent as the body.
        /// </summary>
        public Request AddService(AddServiceRequest service, string sessionId)
        {
            return CreateServiceRequestBuilder("PUT", CerberusPaths.Services.AddService(service.Name), sessionId)
                .SetBody(service)
                .Build();
        }

        /// <summary>
        /// The target is named by request.Service, and the whole request is serialized as the body.
        /// </summary>
        public Request PatchService(PatchServiceRequest request, string sessionId)
        {
              return CreateServiceRequestBuilder("PATCH", CerberusPaths.Services.PatchService(request.Service), sessionId)
                .SetBody(request)
                .Build();
        }

        public Request DeleteService(string serviceName, string sessionId)
        {
            return CreateServiceRequestBuilder("DELETE", CerberusPaths.Services.DeleteService(serviceName), sessionId)
                .Build();
        }

        /// <summary>
        /// A PUT to the operation's own path; SetBody is called only when info is not null.
        /// </summary>
        public Request CreateServiceOperation(string serviceName, string opName, OperationInfo info, string sessionId)
        {
            var builder = CreateServiceRequestBuilder("PUT", CerberusPaths.Services.OperationByName(serviceName, opName), sessionId);
            if (info != null)
                builder.SetBody(info);
            return builder.Build();
        }

        public Request GetServiceOperations(string serviceName, string sessionId)
        {
            return CreateServiceRequestBuilder("GET", CerberusPaths.Services.ServiceOperations(serviceName), sessionId)
                .Build();
        }

        /// <summary>
        /// Unlike create, update calls SetBody whatever update holds, null included.
        /// </summary>
        public Request UpdateServiceOperation(string serviceName, string opName, OperationInfo update, string sessionId)
        {
            return CreateServiceRequestBuilder("PATCH", CerberusPaths.Services.OperationByName(serviceName, opName), sessionId)
                .SetBody(update)
                .Build();
        }

        public Request DeleteServiceOperation(string serviceName, string operation, string sessionId)
        {
            return CreateServiceRequestBuilder("DELETE", CerberusPaths.Services.OperationByName(serviceName, operation), sessionId)
                .Build();
        }

        /// <summary>
        /// principal.Type is lower-cased as in AppendPrincipalType, but Type and Id are read
        /// directly, so principal must not be null.
        /// </summary>
        public Request AddServiceAdmin(string serviceName, Principal principal, string sessionId)
        {
            return CreateServiceRequestBuilder("POST", CerberusPaths.Services.ServiceAdmins(serviceName), sessionId)
                .AppendToQuery("principal-type", principal.Type.ToString().ToLowerInvariant())
                .AppendToQuery("principal-id", principal.Id)
                .Build();
        }

        /// <summary>
        /// Uses the same path and query as AddServiceAdmin; only the DELETE method marks it as a
        /// removal.
        /// </summary>
        public Request RemoveServiceAdmin(string serviceName, Principal principal, string sessionId)
        {
            return CreateServiceRequestBuilder("DELETE", CerberusPaths.Services.ServiceAdmins(serviceName), sessionId)
                .AppendToQuery("principal-type", principal.Type.ToString().ToLowerInvariant())
                .AppendToQuery("principal-id", principal.Id)
                .Build();
        }

        public Request GetServiceAdmins(string serviceName, string sessionId)
        {
            return CreateServiceRequestBuilder("GET", CerberusPaths.Services.ServiceAdmins(serviceName), sessionId)
                .Build();
        }

        /// <summary>
        /// The session id defaults to null when a caller omits it.
        /// </summary>
        private RequestBuilder CreateServiceRequestBuilder(string method, string path, string clientSessionId = null)
        {
            return builderFactory.CreateRequestBuilderWithSessionId(method, path, clientSessionId);
        }
    }
}
