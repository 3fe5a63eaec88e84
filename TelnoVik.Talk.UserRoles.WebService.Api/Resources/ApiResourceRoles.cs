/*
 * A resource type with its roles; params lets the roles be listed inline when constructing it.
 */
namespace TelnoVik.Talk.UserRoles.WebService.Api.Resources;

public record ApiResourceRoles(ApiResourceType ResourceType, params ApiResourceRole[] Roles);
