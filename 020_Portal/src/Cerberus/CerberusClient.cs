/*
 * Checks a subject's access, operations and objects against Cerberus, and exposes lazily built
 * sub-clients for management and V2 checks. Each legacy overload turns its session-based request
 * into the matching subject request, with the session id wrapped in an AuthSidIdentity, and
 * forwards it to the typed overload. That overload sends the request through the shared sender
 * with a result factory and a mapper chosen for its result type. The legacy CheckAccess goes one
 * step further: CheckAccessV2 reshapes its result, and CheckAccess then rewraps that result as a
 * plain OperationResult.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.Common;
using Portal.DataModel.Cerberus;

namespace Portal.Cerberus
{
    internal class CerberusClient : ICerberusClient
    {
        private readonly IClusterClientFactory clusterClientFactory;
        private readonly CheckRequestsFactory factory;
        private readonly Vostok.Logging.Abstractions.ILog log;
        private readonly IClusterClientRequestSender sender;
        /// <summary>
        /// Kept, together with clusterClientFactory, so the lazy sub-clients can be built later
        /// from the same configuration as this client.
        /// </summary>
        private readonly ClientSettings settings;
        private IManagementClient management;
        private CerberusV2.IManagementClient managementV2;
        private CerberusV2.ICheckClient checkClient;

        internal CerberusClient(ClientSettings settings, IClusterClientFactory clusterClientFactory)
        {
            this.clusterClientFactory = clusterClientFactory;
            // clusterClientFactory is stored before this check, but the constructor still throws
            // ArgumentNullException when settings is null, so no instance is created.
            this.settings = settings ?? throw new System.ArgumentNullException(nameof(settings));
            log = settings.VostokLog;
            factory = new CheckRequestsFactory(settings.AuthProvider);
            sender = new ClusterClientRequestSender(clusterClientFactory, ServiceResponseHandlerFactory.HandlerFor(ServiceType.Cerberus),
                settings.DefaultTimeout, log, settings.UnderlyingClientSettings?.ToClusterClientSetup());
        }

        /// <summary>
        /// Each sub-client is created on first access and cached in its field, so later reads
        /// return the same instance.
        /// </summary>
        public IManagementClient Management => management ?? (management = new ManagementClient(settings, clusterClientFactory));

        public CerberusV2.IManagementClient ManagementV2 => managementV2 ?? (managementV2 = new CerberusV2.ManagementClient(settings, clusterClientFactory));

        public CerberusV2.ICheckClient Check => checkClient ?? (checkClient = new CerberusV2.CheckClient(settings, clusterClientFactory));

        public async Task<OperationResult<CheckAccessResponse>> CheckAccess(CheckAccessRequest request, System.TimeSpan? timeout = null)
        {
            var result = await CheckAccessV2(request, timeout).ConfigureAwait(false);
            // The response is read only after a success check, so a failed result is rewrapped
            // with a null response and keeps its status and error details.
            if (result.IsSuccessful())
                return new OperationResult<CheckAccessResponse>(result, result.Response);
            return new OperationResult<CheckAccessResponse>(result, null);
        }

        /// <summary>
        /// The result comes from the CheckSubjectAccessRequest overload, because newVersionRequest
        /// has that type.
        /// </summary>
        public async Task<CheckAccessResult> CheckAccessV2(CheckAccessRequest request, System.TimeSpan? timeout = null)
        {
            var newVersionRequest = new CheckSubjectAccessRequest
            {
                Service = request.Service,
                SubjectIdentity = new AuthSidIdentity
                {
                    SessionId = request.ClientSessionId
                },
                Roles = request.Roles
            };
            var result = await CheckAccess(newVersionRequest, timeout).ConfigureAwait(false);
            // If the caller did not ask for user roles, a successful result is rebuilt with every
            // status field copied and the response replaced by an empty role list. For example, a
            // success whose roles are "a" and "b" comes back with a zero-length UserRolesList.
            if (result.IsSuccessful() && !request.ReturnUserRoles)
            {
                var emptyResponse = new CheckAccessResponse {UserRolesList = new List<string>(0)};
                return new CheckAccessResult(result.Status, result.ServiceResponseCode, result.ServiceErrorStatus, result.ServiceErrorMessages, emptyResponse);
            }

            // Failed results, and successes where ReturnUserRoles is true, are returned unchanged.
            return result;
        }

        public Task<CheckOperationsResult> CheckOperations(CheckOperationsRequest request, System.TimeSpan? timeout = null)
        {
            var newVersionRequest = new CheckSubjectOperationsRequest
            {
                Service = request.Service,
                SubjectIdentity = new AuthSidIdentity
                {
                    SessionId = request.ClientSessionId
                },
                Operations = request.Operations
            };
            // No post-processing is done here; the subject result is returned exactly as the typed
            // overload produces it.
            return CheckOperations(newVersionRequest, timeout);
        }

        public Task<CheckObjectsResult> CheckObjects(CheckObjectsRequest request, System.TimeSpan? timeout = null)
        {
            var newVersionRequest = new CheckSubjectObjectsRequest
            {
                Service = request.Service,
                SubjectIdentity = new AuthSidIdentity
                {
                    SessionId = request.ClientSessionId
                },
                Operations = request.Operations,
                Objects = request.Objects
            };
            return CheckObjects(newVersionRequest, timeout);
        }

        /// <summary>
        /// All three typed checks use MinimalTimeFirstFireForking3 and differ only in the factory
        /// request, the result factory and the mapper.
        /// </summary>
        public Task<CheckAccessResult> CheckAccess(CheckSubjectAccessRequest request, System.TimeSpan? timeout = null)
        {
            return sender.SendAsync(factory.CheckAccess(request), RequestStrategy.MinimalTimeFirstFireForking3, CheckAccessResultFactory.Instance, CheckAccessResultMapper.Instance, log, timeout);
        }

        public Task<CheckOperationsResult> CheckOperations(CheckSubjectOperationsRequest request, System.TimeSpan? timeout = null)
        {
            return sender.SendAsync(factory.CheckOperations(request), RequestStrategy.MinimalTimeFirstFireForking3, CheckOperationsResultFactory.Instance, CheckOperationsResultMapper.Instance, log, timeout);
        }

        public Task<CheckObjectsResult> CheckObjects(CheckSubjectObjectsRequest request, System.TimeSpan? timeout = null)
        {
            return sender.SendAsync(factory.CheckObjects(request), RequestStrategy.MinimalTimeFirstFireForking3, CheckObjectsResultFactory.Instance, CheckObjectsResultMapper.Instance, log, timeout);
        }
    }
}
