/*
 * A role id and its resource permissions. Record equality compares the array by reference, not by
 * its elements.
 */
namespace TelnoVik.Talk.UserRoles.WebService.Api.Resources;

public record ApiResourceRole(string RoleId, ApiResourcePermission[] Permissions);
