/*
 * Pairs a resource's per-user role accesses with its link access settings.
 */
using TelnoVik.Talk.Resources.Access.LinkAccess;

namespace TelnoVik.Talk.Resources.Access;

public record ResourceAccess(ResourceUserAccesses UserAccesses, ResourceLinkAccess LinkAccess);
