/*
 * Gives one entry point to the Cerberus management sub-clients. It keeps the settings and cluster
 * client factory passed in. On the first read of each property, it constructs the matching client
 * with them and caches it in a field, so later reads return the same instance. Each sub-client
 * builds its own request factory and sender from those shared inputs.
 */
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Common.PortalClient;
using Portal.Common;

namespace Portal.CerberusV2
{
    internal class ManagementClient : IManagementClient
    {
        /// <summary>
        /// Passed unchanged to every sub-client so they all create cluster clients through the same
        /// factory.
        /// </summary>
        private readonly IClusterClientFactory clusterClientFactory;

        /// <summary>
        /// Held only to hand to sub-clients when each is first created.
        /// </summary>
        private readonly ClientSettings settings;

        /// <summary>
        /// Each of these fields stays null until its property is first read.
        /// </summary>
        private IPermissionsClient permissions;
        private IObjectsClient objects;
        private IPrincipalsClient principals;
        private IIntegrationsClient integrations;
        private IAssignmentsClient assignments;
        private IConstraintsClient constraints;
        private IServicesClient services;
        private IRolesClient roles;
        private IOperationsGroupsClient operationsGroups;
        private IEventsClient events;

        internal ManagementClient(ClientSettings settings,
            IClusterClientFactory clusterClientFactory)
        {
            this.settings = settings;
            this.clusterClientFactory = clusterClientFactory;
        }

        /// <summary>
        /// If a sub-client constructor throws, the field stays null and the next read tries to
        /// construct it again.
        /// </summary>
        public IPermissionsClient Permissions
            => permissions ?? (permissions = new PermissionsClient(settings, clusterClientFactory));

        public IObjectsClient Objects =>
            objects ?? (objects = new ObjectsClient(settings, clusterClientFactory));

        public IPrincipalsClient Principals =>
            principals ?? (principals = new PrincipalsClient(settings, clusterClientFactory));

        public IIntegrationsClient Integrations =>
            integrations ?? (integrations = new IntegrationsClient(settings, clusterClientFactory));

        public IAssignmentsClient Assignments =>
            assignments ?? (assignments = new AssignmentsClient(settings, clusterClientFactory));

        public IConstraintsClient Constraints =>
            constraints ?? (constraints = new ConstraintsClient(settings, clusterClientFactory));

        public IServicesClient Services =>
            services ?? (services = new ServicesClient(settings, clusterClientFactory));

        public IRolesClient Roles =>
            roles ?? (roles = new RolesClient(settings, clusterClientFactory));

        public IOperationsGroupsClient OperationsGroups =>
            operationsGroups ?? (operationsGroups = new OperationsGroupsClient(settings, clusterClientFactory));

        public IEventsClient Events =>
            events ?? (events = new EventsClient(settings, clusterClientFactory));
    }
}
