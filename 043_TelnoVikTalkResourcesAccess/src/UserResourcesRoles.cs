using System.Collections;

namespace TelnoVik.Talk.Resources.Access;

/// <summary>
/// Maps each resource key to the role a user holds on it, enumerated as key-role pairs.
/// </summary>
public class UserResourcesRoles : IReadOnlyCollection<ResourceKeyRolePair>
{
    private readonly Dictionary<string, string> _resourceRoleMap = new();

    /// <summary>
    /// Dictionary.Add throws an ArgumentException if the same ResourceKey appears twice.
    /// </summary>
    public UserResourcesRoles(IEnumerable<ResourceKeyRolePair> resourceRolePairs)
    {
        foreach (var pair in resourceRolePairs)
            _resourceRoleMap.Add(pair.ResourceKey, pair.RoleId);
    }

    /// <summary>
    /// Returns the string "none" for an unknown key, not null.
    /// </summary>
    public string? GetRole(string resourceKey) => _resourceRoleMap.GetValueOrDefault(resourceKey, "none");

    /// <summary>
    /// Builds a new pair for each map entry each time the collection is enumerated.
    /// </summary>
    public IEnumerator<ResourceKeyRolePair> GetEnumerator()
    {
        foreach (var (key, value) in _resourceRoleMap)
            yield return new ResourceKeyRolePair(key, value);
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

    public int Count => _resourceRoleMap.Count;
}

public readonly record struct ResourceKeyRolePair(string ResourceKey, string RoleId);
