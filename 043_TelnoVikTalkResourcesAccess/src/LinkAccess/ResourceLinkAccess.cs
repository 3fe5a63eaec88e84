/*
 * Value-equality record wrapping the link access scope of a resource.
 */
using TelnoVik.Talk.Resources.Entities;

namespace TelnoVik.Talk.Resources.Access.LinkAccess;

public record ResourceLinkAccess(
    ResourceLinkAccessScope Scope);
