/*
 * Lists a group's users; adds nothing to the base request.
 */
namespace Portal.Requisites.Requests
{
    public class GetUsersInGroupRequest : GetEntitiesInGroupRequest
    {
    }
}
