/*
 * Holds a resource's user accesses keyed by user id, so each user appears at most once.
 */
using System.Collections;

namespace TelnoVik.Talk.Resources.Access;

public record ResourceUserAccess(string UserId, string RoleId);

public class ResourceUserAccesses : IReadOnlyCollection<ResourceUserAccess>
{
    private readonly Dictionary<string, ResourceUserAccess> _items = new();

    public ResourceUserAccesses(IEnumerable<ResourceUserAccess> accesses)
    {
        // TryAdd keeps the first access given for each UserId and silently drops later duplicates
        // instead of throwing.
        foreach (var access in accesses)
            _items.TryAdd(access.UserId, access);
    }

    public IEnumerator<ResourceUserAccess> GetEnumerator() => _items.Values.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    public int Count => _items.Count;
}
