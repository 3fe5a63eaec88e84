/*
 * Gathers the seven requisites sub-clients (users, organizations, representatives, user groups,
 * organization groups, permissions, events) behind get-only properties.
 */
namespace Portal.Requisites
{
    public interface IRequisitesClient
    {
        IUsersClient Users { get; }
        IOrganizationsClient Organizations { get; }
        IRepresentativesClient Representatives { get; }
        IUserGroupsClient UserGroups { get; }
        IOrganizationGroupsClient OrganizationGroups { get; }
        IPermissionsClient Permissions { get; }
        IEventsClient Events { get; }
    }
}
