/*
 * Serves as the entry point to the Cerberus management clients. It keeps the settings and
 * cluster-client factory passed to its constructor. On the first read of each property it builds
 * the matching client from them and stores it in a backing field. Later reads of the same property
 * return that stored instance, so every sub-client is configured from the same settings and
 * factory.
 */
using System;
using Portal.Common;

namespace Portal.Cerberus
{
    internal class ManagementClient : IManagementClient
    {
        private readonly ClientEx.Common.ClusterClient.IClusterClientFactory clusterClientFactory;
        private readonly ClientSettings settings;

        /// <summary>
        /// Each backing field stays null until its property is first read. From then on it holds
        /// the instance that the property returns.
        /// </summary>
        private IRolesClient roles;
        private IServicesClient services;
        private IUsersClient users;
        private IConstraintsClient constraints;
        private IConstraintsClientV2 constraintsV2;
        private IConstraintsClientV2_1 constraintsV2_1;
        private IPermissionsClient permissions;
        private IObjectsClient objects;
        private IPrincipalsClient principals;
        private IAssignmentsClient assignments;
        private IJobsClient jobs;
        private IOperationsGroupsClient operationsGroups;

        internal ManagementClient(ClientSettings settings, ClientEx.Common.ClusterClient.IClusterClientFactory clusterClientFactory)
        {
            this.settings = settings;
            this.clusterClientFactory = clusterClientFactory;
        }
        
        public IServicesClient Services => services ?? (services = new ServicesClient(settings, clusterClientFactory));

        public IRolesClient Roles => roles ?? (roles = new RolesClient(settings, clusterClientFactory));

        /// <summary>
        /// Reading this property raises an Obsolete compiler warning that points callers to the
        /// Assignments and Principals clients instead.
        /// </summary>
        [Obsolete("Use assignments and principals clients")]
        public IUsersClient Users => users ?? (users = new UsersClient(settings, clusterClientFactory));

        public IConstraintsClient Constraints => constraints ?? (constraints = new ConstraintsClient(settings, clusterClientFactory));

        public IConstraintsClientV2 ConstraintsV2 => constraintsV2 ?? (constraintsV2 = new ConstraintsClientV2(settings, clusterClientFactory));

        public IConstraintsClientV2_1 ConstraintsV2_1 => constraintsV2_1 ?? (constraintsV2_1 = new ConstraintsClientV2_1(settings, clusterClientFactory));

        public IPermissionsClient Permissions => permissions ?? (permissions = new PermissionsClient(settings, clusterClientFactory));

        public IObjectsClient Objects => objects ?? (objects = new ObjectsClient(settings, clusterClientFactory));

        public IPrincipalsClient Principals => principals ?? (principals = new PrincipalsClient(settings, clusterClientFactory));

        public IAssignmentsClient Assignments => assignments ?? (assignments = new AssignmentsClient(settings, clusterClientFactory));

        /// <summary>
        /// JobsClient builds its own OperationsGroupsClient internally, so this property and
        /// OperationsGroups never share an instance.
        /// </summary>
        public IJobsClient Jobs => jobs ?? (jobs = new JobsClient(settings, clusterClientFactory));

        public IOperationsGroupsClient OperationsGroups => operationsGroups ?? (operationsGroups = new OperationsGroupsClient(settings, clusterClientFactory));
    }
}
