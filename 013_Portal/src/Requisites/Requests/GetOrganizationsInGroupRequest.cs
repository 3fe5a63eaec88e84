/*
 * Lists a group's organizations; adds nothing to the base request.
 */
namespace Portal.Requisites.Requests
{
    public class GetOrganizationsInGroupRequest : GetEntitiesInGroupRequest
    {
    }
}
