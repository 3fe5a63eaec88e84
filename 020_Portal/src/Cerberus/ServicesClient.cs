/*
 * Exposes Cerberus service administration (service configurations, their operations and their
 * admins) through one cluster-client sender, set up the same way as in RolesClient. Each method
 * turns its arguments into a request via ServicesRequestsFactory, unpacking request objects into
 * service name, operation name, operation object or principal. The request is then sent with the
 * caller's timeout and session id. Lookups use Forking2 and typed results, while creates, updates
 * and deletes use Sequential2 and return an untyped OperationResult.
 */
using System;
using System.Collections.Generic;
using Portal.ClientEx.Cerberus;
using Portal.ClientEx.Common.ClusterClient;
using Portal.DataModel.Cerberus;
using Portal.DataModel.Cerberus.Entities;
using Vostok.Logging.Abstractions;
using Portal.Common;
using System.Threading.Tasks;
using Portal.ClientEx.Common.PortalClient;

namespace Portal.Cerberus
{
    internal class ServicesClient : IServicesClient
    {
        private readonly ServicesRequestsFactory factory;
        private readonly ILog log;
        private readonly IClusterClientRequestSender sender;

        /// <summary>
        /// The log from settings is shared by the sender and passed again on every SendAsync call.
        /// A null UnderlyingClientSettings passes null as the cluster setup.
        /// </summary>
        internal ServicesClient(ClientSettings settings, IClusterClientFactory clusterClientFactory)
        {
            log = settings.VostokLog;

            factory = new ServicesRequestsFactory(settings.AuthProvider);

            sender = new ClusterClientRequestSender(
                clusterClientFactory,
                ServiceResponseHandlerFactory.HandlerFor(ServiceType.Cerberus),
                settings.DefaultTimeout,
                log,
                settings.UnderlyingClientSettings?.ToClusterClientSetup());
        }

        /// <summary>
        /// The type argument sets the shape of OperationResult.Response: a single
        /// ServiceConfiguration here, and a list of them in GetServicesList.
        /// </summary>
        public Task<OperationResult<ServiceConfiguration>> GetService(string serviceName, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync<ServiceConfiguration>(factory.GetService(serviceName, sessionId), RequestStrategy.Forking2, log, timeout);
        }

        public Task<OperationResult<IList<ServiceConfiguration>>> GetServicesList(TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync<IList<ServiceConfiguration>>(factory.GetServicesList(sessionId), RequestStrategy.Forking2, log, timeout);
        }

        public Task<OperationResult> AddService(AddServiceRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.AddService(request, sessionId), RequestStrategy.Sequential2, log, timeout);
        }

        /// <summary>
        /// Forwards to PatchService unchanged, so both names send the same request with
        /// Sequential2.
        /// </summary>
        public Task<OperationResult> ParchService(PatchServiceRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return PatchService(request, timeout, sessionId);
        }

        public Task<OperationResult> PatchService(PatchServiceRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.PatchService(request, sessionId), RequestStrategy.Sequential2, log, timeout);
        }

        public Task<OperationResult> DeleteService(string serviceName, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.DeleteService(serviceName, sessionId), RequestStrategy.Sequential2, log, timeout);
        }

        /// <summary>
        /// Only Service, OperationName and Operation are read from the request object; the factory
        /// receives them as separate arguments.
        /// </summary>
        public Task<OperationResult> CreateOperation(CreateOperationRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.CreateServiceOperation(request.Service, request.OperationName, request.Operation, sessionId), RequestStrategy.Sequential2, log, timeout);
        }

        /// <summary>
        /// Only request.Service is read, and the operations come back as a typed list.
        /// </summary>
        public Task<OperationResult<IList<Operation>>> GetOperations(GetOperationsRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync<IList<Operation>>(factory.GetServiceOperations(request.Service, sessionId), RequestStrategy.Forking2, log, timeout);
        }

        public Task<OperationResult> UpdateOperation(UpdateOperationRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.UpdateServiceOperation(request.Service, request.OperationName, request.Operation, sessionId), RequestStrategy.Sequential2, log, timeout);
        }

        /// <summary>
        /// Deleting needs just the service and operation names, so no operation object is passed to
        /// the factory.
        /// </summary>
        public Task<OperationResult> DeleteOperation(DeleteOperationRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.DeleteServiceOperation(request.Service, request.OperationName, sessionId), RequestStrategy.Sequential2, log, timeout);
        }

        /// <summary>
        /// Admin calls pass only the service name and, for changes, the principal. Adding and
        /// removing an admin differ only in the factory method used.
        /// </summary>
        public Task<OperationResult<GetServiceAdminsResponse>> GetAdmins(GetServiceAdminsRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync<GetServiceAdminsResponse>(factory.GetServiceAdmins(request.Service, sessionId), RequestStrategy.Forking2, log, timeout);
        }

        public Task<OperationResult> AddAdmin(AddServiceAdminRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.AddServiceAdmin(request.Service, request.Principal, sessionId), RequestStrategy.Sequential2, log, timeout);
        }

        public Task<OperationResult> RemoveAdmin(RemoveServiceAdminRequest request, TimeSpan? timeout = null, string sessionId = null)
        {
            return sender.SendAsync(factory.RemoveServiceAdmin(request.Service, request.Principal, sessionId), RequestStrategy.Sequential2, log, timeout);
        }
    }
}
