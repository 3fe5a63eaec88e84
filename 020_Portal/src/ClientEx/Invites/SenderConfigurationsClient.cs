/*
 * Client for the sender-configuration endpoints of the invites service. Each method builds a
 * request with SenderConfigurationsRequestsFactory and sends it with the Sequential1 strategy
 * through one sender created in the constructor. Create, patch, restore, delete and permanent
 * delete return only an OperationResult status. The two getters deserialize a single
 * SenderConfiguration or a SearchResponse page.
 */
using System;
using System.Threading.Tasks;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.ClientEx.Invites.Core;
using Portal.Common;
using Portal.DataModel.Invites;
using Portal.Requisites.Responses;
using Vostok.Logging.Abstractions;

namespace Portal.ClientEx.Invites
{
    public class SenderConfigurationsClient : ISenderConfigurationsClient, ICoreSenderConfigurationsClient
    {
        private readonly SenderConfigurationsRequestsFactory factory;
        private readonly ILog log;
        private readonly IClusterClientRequestSender sender;

        /// <summary>
        /// Internal so that instances come from InvitesClient, which passes its own settings and
        /// cluster client factory. The sender uses the Invites response handler, so errors are read
        /// the same way as for invite calls.
        /// </summary>
        internal SenderConfigurationsClient(ClientSettings settings, IClusterClientFactory clusterClientFactory)
        {
            log = settings.VostokLog;
            factory = new SenderConfigurationsRequestsFactory(settings.AuthProvider);
            sender = new ClusterClientRequestSender(clusterClientFactory,
                ServiceResponseHandlerFactory.HandlerFor(ServiceType.Invites),
                settings.DefaultTimeout,
                log,
                settings.UnderlyingClientSettings?.ToClusterClientSetup());
        }
        
        /// <summary>
        /// Every method in this class uses Sequential1, reads included.
        /// </summary>
        public Task<OperationResult> CreateConfigurationAsync(CreateSenderConfigurationRequest configuration, TimeSpan? timeout = null, string sessionId = null) =>
            sender.SendAsync(factory.CreateConfiguration(configuration, sessionId), RequestStrategy.Sequential1, log, timeout);

        public Task<OperationResult> PatchConfigurationAsync(PatchSenderConfigurationRequest configuration, TimeSpan? timeout = null, string sessionId = null) =>
            sender.SendAsync(factory.PatchConfiguration(configuration, sessionId), RequestStrategy.Sequential1, log, timeout);

        /// <summary>
        /// Restore, delete and get address a configuration by its name string.
        /// </summary>
        public Task<OperationResult> RestoreConfigurationAsync(string name, TimeSpan? timeout = null, string sessionId = null) =>
            sender.SendAsync(factory.RestoreConfiguration(name, sessionId), RequestStrategy.Sequential1, log, timeout);

        /// <summary>
        /// DeleteConfigurationAsync takes a sessionId, while PermanentlyDeleteConfigurationAsync
        /// below does not and calls a different factory method.
        /// </summary>
        public Task<OperationResult> DeleteConfigurationAsync(string name, TimeSpan? timeout = null, string sessionId = null) =>
            sender.SendAsync(factory.DeleteConfiguration(name, sessionId), RequestStrategy.Sequential1, log, timeout);

        /// <summary>
        /// Builds its request from the name alone; no session id reaches the factory.
        /// </summary>
        public Task<OperationResult> PermanentlyDeleteConfigurationAsync(string name, TimeSpan? timeout = null) =>
            sender.SendAsync(factory.PermanentlyDeleteConfiguration(name), RequestStrategy.Sequential1, log, timeout);

        /// <summary>
        /// The body is deserialized as a single SenderConfiguration by the generic SendAsync
        /// overload.
        /// </summary>
        public Task<OperationResult<SenderConfiguration>> GetConfigurationAsync(string name, TimeSpan? timeout = null, string sessionId = null) =>
            sender.SendAsync<SenderConfiguration>(factory.GetConfiguration(name, sessionId), RequestStrategy.Sequential1, log, timeout);
        
        /// <summary>
        /// The filter and paging come from GetSenderConfigurationsRequest; results come back
        /// wrapped in SearchResponse.
        /// </summary>
        public Task<OperationResult<SearchResponse<SenderConfiguration>>> GetConfigurationsAsync(GetSenderConfigurationsRequest request, TimeSpan? timeout = null, string sessionId = null) =>
            sender.SendAsync<SearchResponse<SenderConfiguration>>(factory.GetConfigurations(request, sessionId), RequestStrategy.Sequential1, log, timeout);
    }
}
