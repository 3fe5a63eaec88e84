/*
 * Marks types that expose a link access setting for a resource.
 */
namespace TelnoVik.Talk.Resources.Access.LinkAccess;

public interface IResourceLinkAccessible
{
    public ResourceLinkAccess LinkAccess { get; }
}
