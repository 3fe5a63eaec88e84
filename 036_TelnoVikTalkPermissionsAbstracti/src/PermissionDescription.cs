using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.Permissions.Abstractions.Entities;

/// <summary>
/// Describes one permission of a product. SubPermissionIds is never null: a null argument becomes
/// an empty array.
/// </summary>
public class PermissionDescription(
    string productId,
    string id,
    string title,
    bool constructorVisible,
    params string[]? subPermissionIds)
    : PermissionRef(productId, id)
{
    public string Title { get; } = title;
    public string[] SubPermissionIds { get; } = subPermissionIds ?? [];

    // Если true, то разрешение будет доступно везде на клиенте. Если false, то будет доступно только в UI для конструктора ролей.
    public bool ClientVisible { get; init; }

    // Если true, то разрешение доступно в конструкторе ролей, в противном случае разрешение не доступно в UI ни для конструктора ролей, ни для ролей, помеченных как Constructable.
    public bool ConstructorVisible { get; } = constructorVisible;

    // Функционал, для которого нужна проверка разрешения.
    public FeatureType? Feature { get; init; }

    /// <summary>
    /// Without a Feature the permission is enabled in every domain. With a Feature, the domain's
    /// feature state decides.
    /// </summary>
    public virtual bool IsEnabledInDomain(UserDomain domain)
    {
        if (Feature != null)
            return FeatureIdentifier.IsEnabledInDomain(Feature.Value, domain);
        return true;
    }
}
