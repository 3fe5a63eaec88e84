/*
 * Pairs a user key with a role id for a resource.
 */
namespace TelnoVik.Talk.Resources;

public record ResourceUserRole(string UserKey, string RoleId);
