/*
 * Acts as the entry point to the sub-clients for users, organizations, representatives, user
 * groups, organization groups, permissions and events. Each sub-client is created the first time
 * it is read, and the cached instance is returned after that. All sub-clients receive the same
 * settings; the events client gets its own cluster client factory, and every other sub-client gets
 * the requisites factory.
 */
using System;
using Portal.Common;
using Portal.ClientEx.Common.ClusterClient;
using Portal.ClientEx.Requisites.Core;

namespace Portal.Requisites
{
    public class RequisitesClient : IRequisitesClient, ICoreRequisitesClient
    {
        private readonly IClusterClientFactory? requisitesClusterClientFactory;
        private readonly IClusterClientFactory? eventsClusterClientFactory;
        private readonly ClientSettings settings;
        private UsersClient? users;
        private OrganizationsClient? organizations;
        private RepresentativesClient? representatives;
        private UserGroupsClient? userGroups;
        private OrganizationGroupsClient? organizationGroups;
        private PermissionsClient? permissions;
        private EventsClient? events;

        internal RequisitesClient(ClientSettings settings, IClusterClientFactory? requisitesClusterClientFactory, IClusterClientFactory? eventsClusterClientFactory)
        {
            // Settings must not be null because every sub-client receives them. The two factories
            // may be null and are passed on as given.
            this.settings = settings ?? throw new ArgumentNullException(nameof(settings));
            this.eventsClusterClientFactory = eventsClusterClientFactory;
            this.requisitesClusterClientFactory = requisitesClusterClientFactory;
        }

        public IUsersClient Users => users ?? (users = new UsersClient(settings, requisitesClusterClientFactory));
        /// <summary>
        /// This explicit ICoreRequisitesClient member shares the users field with the public
        /// property, so both views return the same UsersClient, whichever is read first.
        /// </summary>
        ICoreUsersClient ICoreRequisitesClient.Users => users ?? (users = new UsersClient(settings, requisitesClusterClientFactory));

        public IOrganizationsClient Organizations => organizations ?? (organizations = new OrganizationsClient(settings, requisitesClusterClientFactory));

        public IRepresentativesClient Representatives => representatives ?? (representatives = new RepresentativesClient(settings, requisitesClusterClientFactory));

        public IUserGroupsClient UserGroups => userGroups ?? (userGroups = new UserGroupsClient(settings, requisitesClusterClientFactory));
        /// <summary>
        /// Uses the same shared-field pattern as Users, so the core and public views of user groups
        /// resolve to one UserGroupsClient.
        /// </summary>
        ICoreUserGroupsClient ICoreRequisitesClient.UserGroups => userGroups ?? (userGroups = new UserGroupsClient(settings, requisitesClusterClientFactory));

        public IOrganizationGroupsClient OrganizationGroups => organizationGroups ?? (organizationGroups = new OrganizationGroupsClient(settings, requisitesClusterClientFactory));

        public IPermissionsClient Permissions => permissions ?? (permissions = new PermissionsClient(settings, requisitesClusterClientFactory));

        public IEventsClient Events => events ?? (events = new EventsClient(settings, eventsClusterClientFactory));
    }
}
