/*
 * A resource permission known only by its id string; as a record, it compares by value.
 */
namespace TelnoVik.Talk.UserRoles.WebService.Api.Resources;

public record ApiResourcePermission(string Id);
