/*
 * Says whether an access change grants or revokes access.
 */
namespace TelnoVik.Talk.Resources.Access.Events.Internal;

public enum ResourceAccessType
{
    Grant,
    Revoke
}
