/*
 * Exposes permission operations of the Requisites service: setting, deleting, listing by subject
 * and checking access. The constructor builds a request factory from the auth provider and a
 * sender for the Requisites response handler. Each method forwards a factory-built request to that
 * sender with a strategy, the log and the timeout. Changes pass Sequential2 and reads pass
 * Forking3.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Portal.ClientEx.Common.ClusterClient;
using Portal.Common;
using Vostok.Logging.Abstractions;
using Portal.ClientEx.Common.PortalClient;

namespace Portal.Requisites
{
    [PublicAPI]
    internal class PermissionsClient : IPermissionsClient
    {
        private readonly PermissionsRequestFactory factory;
        private readonly ClusterClientRequestSender sender;
        private readonly ILog log;

        internal PermissionsClient(ClientSettings settings, IClusterClientFactory clusterClientFactory)
        {
            log = settings.VostokLog;
            factory = new PermissionsRequestFactory(settings.AuthProvider);
            sender = new ClusterClientRequestSender(clusterClientFactory, ServiceResponseHandlerFactory.HandlerFor(ServiceType.Requisites),
                settings.DefaultTimeout, log, settings.UnderlyingClientSettings?.ToClusterClientSetup());
        }

        /// <summary>
        /// The subject, objects and access level are handed to the factory together with the
        /// session id, so the request is built in one step.
        /// </summary>
        public Task<OperationResult> SetAsync(
            PermissionSubject subject,
            PermissionObjects objects,
            AccessLevel accessLevel,
            TimeSpan? timeout = null,
            string sessionId = null)
        {
            return sender.SendAsync(factory.SetPermissionRequest(subject, objects, accessLevel, sessionId), RequestStrategy.Sequential2, log,
                        timeout);
        }

        /// <summary>
        /// The mode is passed to the factory unchanged.
        /// </summary>
        public Task<OperationResult> DeleteAsync(
            PermissionSubject subject,
            PermissionObjects objects,
            PermissionSearchMode mode,
            TimeSpan? timeout = null,
            string sessionId = null)
        {
            return sender.SendAsync(factory.DeletePermissionsRequest(subject, objects, mode, sessionId), RequestStrategy.Sequential2, log,
                        timeout);
        }

        public Task<OperationResult<IList<Permission>>> GetBySubjectAsync(
            PermissionSubject subject,
            TimeSpan? timeout = null,
            string sessionId = null)
        {
            return sender.SendAsync<IList<Permission>>(factory.GetPermissionsBySubjectRequest(subject, sessionId), RequestStrategy.Forking3, log, timeout);
        }

        /// <summary>
        /// Unlike GetBySubjectAsync, which uses the generic SendAsync&lt;T&gt;, this call passes
        /// OperationResultFactory&lt;AccessLevel&gt; and CheckAccessResponseMapper. Those two turn
        /// the reply into an OperationResult&lt;AccessLevel&gt;.
        /// </summary>
        public Task<OperationResult<AccessLevel>> CheckAccessAsync(
            PermissionSubject subject,
            PermissionObjects objects,
            TimeSpan? timeout = null,
            string sessionId = null)
        {
            return sender.SendAsync(factory.CheckAccessLevelRequest(subject, objects, sessionId),
                                        RequestStrategy.Forking3,
                                    OperationResultFactory<AccessLevel>.Instance,
                                    CheckAccessResponseMapper.Instance,
                                    log,
                                        timeout);
        }
    }
}
