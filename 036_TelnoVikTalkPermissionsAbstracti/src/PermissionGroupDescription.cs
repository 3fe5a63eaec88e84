/*
 * Non-constructor-visible permission group that records its sub-permissions' ids and can add a
 * domain predicate on top of the feature check.
 */
using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.Permissions.Abstractions.Entities;

public class PermissionGroupDescription(
    string productId,
    string id,
    string title,
    params PermissionDescription[] subPermissions)
    : PermissionDescription(productId, id, title, constructorVisible : false, subPermissions.Select(p => p.PermissionId).ToArray())
{
    // Функция определения доступности по домену.
    public Func<UserDomain, bool>? DomainChecker { get; init; }

    /// <summary>
    /// Both the optional DomainChecker and the base feature check must pass; a null checker counts
    /// as passing.
    /// </summary>
    public override bool IsEnabledInDomain(UserDomain domain)
    {
        return (DomainChecker == null || DomainChecker(domain)) && base.IsEnabledInDomain(domain);
    }
}
