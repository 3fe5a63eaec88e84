using TelnoVik.Talk.Permissions.Abstractions;
using TelnoVik.Talk.Permissions.Abstractions.Entities;

namespace TelnoVik.Talk.Permissions.Model;

/// <summary>
/// Keys compare by product and permission id only, so a description used as a key is found by a
/// plain PermissionRef.
/// </summary>
public class PermissionDescriptionsDictionary()
    : Dictionary<PermissionRef, PermissionDescription>(KeyComparer), IPermissionDescriptionsCollection
{
    IEnumerator<PermissionDescription> IEnumerable<PermissionDescription>.GetEnumerator() => Values.GetEnumerator();

    private static readonly IEqualityComparer<PermissionRef> KeyComparer = EqualityComparer<PermissionRef>.Create(
        (x, y) => x?.ProductId == y?.ProductId && x?.PermissionId == y?.PermissionId,
        x => HashCode.Combine(x.ProductId, x.PermissionId));
}
