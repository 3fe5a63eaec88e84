/*
 * Builds Cerberus requests for services, their operations and their admins, without sending them.
 * Every method goes through CreateServiceRequestBuilder, which hands the HTTP method, a path from
 * CerberusPaths and the session id to a RequestBuilderFactory holding the auth provider. The
 * method then adds a body or query parameters if needed and builds a Vostok Request. The GET and
 * DELETE requests here carry no body; the PUT and PATCH requests send the object passed in, and
 * admin changes put the principal in the query.
 */
using Portal.ClientEx.Common.ClusterClient;
using Portal.Cerberus;
using Portal.Common;
using Portal.DataModel.Cerberus;
using Portal.DataModel.Cerberus.Entities;
using Vostok.Clusterclient.Core.Model;

namespace Portal.Cerberus
{
    internal class ServicesRequestsFactory
    {
        /// <summary>
        /// Shared by every method; it holds the auth provider given to the constructor.
        /// </summary>
        private readonly RequestBuilderFactory builderFactory;
        
        public ServicesRequestsFactory(IAuthenticationProvider authProvider)
        {
            this.builderFactory = new RequestBuilderFactory(authProvider);
        }
        
        public Request GetService(
            string serviceName,
            string sessionId)
        {
            // The path comes from serviceName; there is no body.
            return CreateServiceRequestBuilder("GET", 
                    CerberusPaths.GetService(serviceName), sessionId)
                .Build();
        }

        /// <summary>
        /// Получить все сервисы
        /// </summary>
        public Request GetServicesList(
            string sessionId)
        {
            // CerberusPaths.GetServicesList is a plain path value rather than a method, so no
            // arguments are needed.
            return CreateServiceRequestBuilder("GET", 
                    CerberusPaths.GetServicesList, sessionId)
                .Build();
        }

        public Request AddService(
            AddServiceRequest service,
            string sessionId)
        {
            // The path takes service.Name, while the whole AddServiceRequest becomes the body.
            return CreateServiceRequestBuilder("PUT", 
                    CerberusPaths.AddService(service.Name), sessionId)
                .SetBody(service)
                .Build();
        }

        public Request PatchService(
            PatchServiceRequest request,
            string sessionId)
        {
            // The path comes from request.Service, and the full request is the body.
            return CreateServiceRequestBuilder("PATCH", 
                    CerberusPaths.PatchService(request.Service), sessionId)
                .SetBody(request)
                .Build();
        }

        public Request DeleteService(
            string serviceName,
            string sessionId)
        {
            return CreateServiceRequestBuilder("DELETE", 
                    CerberusPaths.DeleteService(serviceName), sessionId)
                .Build();
        }
        
        public Request CreateServiceOperation(
            string serviceName,
            string opName, 
            OperationInfo info,
            string sessionId)
        {
            // Creating and updating an operation use the same path per service and operation name;
            // only PUT versus PATCH tells them apart.
            var builder = CreateServiceRequestBuilder("PUT", 
                CerberusPaths.OperationByName(serviceName, opName), sessionId);
            
            // When info is null, the PUT is sent with no body at all.
            if (info != null)
            {
                builder.SetBody(info);
            }

            return builder.Build();
        }

        public Request GetServiceOperations(
            string serviceName,
            string sessionId)
        {
            return CreateServiceRequestBuilder("GET", 
                    CerberusPaths.ServiceOperations(serviceName), sessionId)
                .Build();
        }

        public Request UpdateServiceOperation(
            string serviceName,
            string opName,
            OperationInfo update,
            string sessionId)
        {
            // update is passed to SetBody with no null check, unlike info in
            // CreateServiceOperation.
            return CreateServiceRequestBuilder("PATCH", 
                    CerberusPaths.OperationByName(serviceName, opName), sessionId)
                .SetBody(update)
                .Build();
        }
        
        public Request DeleteServiceOperation(
            string serviceName,
            string operation,
            string sessionId)
        {
            // The same operation path as create and update, sent as DELETE with no body.
            return CreateServiceRequestBuilder("DELETE", 
                    CerberusPaths.OperationByName(serviceName, operation), sessionId)
                .Build();
        }
        
        public Request AddServiceAdmin(
            string serviceName,
            Principal principal,
            string sessionId)
        {
            // The principal type enum is written as lowercase text, so a member named Group
            // becomes "group". The id goes in a second query parameter, and there is no body.
            return CreateServiceRequestBuilder("POST", 
                    CerberusPaths.ServiceAdmins(serviceName), sessionId)
                .AppendToQuery("principal-type", principal.Type.ToString().ToLowerInvariant())
                .AppendToQuery("principal-id", principal.Id)
                .Build();
        }

        public Request RemoveServiceAdmin(
            string serviceName,
            Principal principal,
            string sessionId)
        {
            // The same query as AddServiceAdmin; only DELETE tells removal apart from adding.
            return CreateServiceRequestBuilder("DELETE", 
                    CerberusPaths.ServiceAdmins(serviceName), sessionId)
                .AppendToQuery("principal-type", principal.Type.ToString().ToLowerInvariant())
                .AppendToQuery("principal-id", principal.Id)
                .Build();
        }

        public Request GetServiceAdmins(
            string serviceName,
            string sessionId)
        {
            // The same admins path, read with GET and no query.
            return CreateServiceRequestBuilder("GET", 
                    CerberusPaths.ServiceAdmins(serviceName), sessionId)
                .Build();
        }

        /// <summary>
        /// A thin wrapper; the session id is optional.
        /// </summary>
        private RequestBuilder CreateServiceRequestBuilder(string method, string path, string clientSessionId = null)
        {
            return builderFactory.CreateRequestBuilderWithSessionId(method, path, clientSessionId);
        }
    }
}
