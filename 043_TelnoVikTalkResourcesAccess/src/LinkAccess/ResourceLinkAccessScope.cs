/*
 * Link access scopes, ranked from None through Domain to Global by the scope comparisons.
 */
namespace TelnoVik.Talk.Resources.Access.LinkAccess;

public enum ResourceLinkAccessScope
{
    None,
    Domain,
    Global
}
