using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.Permissions.Abstractions.Entities;

/// <summary>
/// A built-in user role. Every permission or group passed in is added as enabled.
/// </summary>
public class PredefinedUserRole : UserRoleDescription
{
    public PredefinedUserRole(string roleId, string title, string description, bool clientVisible, params PermissionGroupDescription[] permissionsGroups)
        : base(roleId, title, clientVisible, permissionsGroups.Select(x => new PermissionValue(x)).ToArray())
    {
        Description = description;
    }

    /// <summary>
    /// This overload is picked for constructor-visible groups. It builds the same permission values
    /// as the others.
    /// </summary>
    public PredefinedUserRole(string roleId, string title, string description, bool clientVisible, params ConstructorVisiblePermissionGroupDescription[] permissionsGroups)
        : base(roleId, title, clientVisible, permissionsGroups.Select(x => new PermissionValue(x)).ToArray())
    {
        Description = description;
    }

    public PredefinedUserRole(string roleId, string title, string description, bool clientVisible, params PermissionDescription[] permissions)
        : base(roleId, title, clientVisible, permissions.Select(x => new PermissionValue(x)).ToArray())
    {
        Description = description;
    }

    public bool Calculated { get; init; }

    public Func<UserDomain, bool>? DomainChecker { get; init; }

    /// <summary>
    /// Checks only the role's own DomainChecker. It does not evaluate the domain checks of the
    /// permissions in the role. With no checker, the role is enabled everywhere.
    /// </summary>
    public bool IsEnabledInDomain(UserDomain domain)
    {
        return DomainChecker == null || DomainChecker(domain);
    }
}
