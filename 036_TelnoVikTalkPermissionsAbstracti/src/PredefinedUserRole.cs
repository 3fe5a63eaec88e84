/*
 * Builds a role from permission groups or single permissions, wrapping each in an enabled
 * PermissionValue, and adds a description, a Calculated flag and an optional domain predicate.
 */
using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.Permissions.Abstractions.Entities;

public class PredefinedUserRole : UserRoleDescription
{
    /// <summary>
    /// The showInApi argument becomes the base clientVisible flag.
    /// </summary>
    public PredefinedUserRole(string roleId, string name, string description, bool showInApi, params PermissionGroupDescription[] permissionsGroups)
        : base(roleId, name, showInApi, permissionsGroups.Select(x => new PermissionValue(x)).ToArray())
    {
        Description = description;
    }

    public PredefinedUserRole(string roleId, string name, string description, bool showInApi, params ConstructorVisiblePermissionGroupDescription[] permissionsGroups)
        : base(roleId, name, showInApi, permissionsGroups.Select(x => new PermissionValue(x)).ToArray())
    {
        Description = description;
    }

    public PredefinedUserRole(string roleId, string name, string description, bool showInApi, params PermissionDescription[] permissions)
        : base(roleId, name, showInApi, permissions.Select(x => new PermissionValue(x)).ToArray())
    {
        Description = description;
    }

    public bool Calculated { get; init; }

    public Func<UserDomain, bool>? DomainChecker { get; init; }

    /// <summary>
    /// Checks only the role's own DomainChecker, not the features or checkers of its permissions; a
    /// null checker means enabled in every domain.
    /// </summary>
    public bool IsEnabledInDomain(UserDomain domain)
    {
        return DomainChecker == null || DomainChecker(domain);
    }
}
