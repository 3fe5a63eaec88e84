/*
 * Defines the read and write permission ids for presentations and registers each with
 * PermissionDescriptionMap, keeping the returned descriptions as static fields.
 */
using TelnoVik.Talk.Permissions.Abstractions.Entities;

namespace TelnoVik.Talk.Presentations.Permissions;

public static class Permission
{
    public const string DomainPresentationsReadPermissionId = "domain.presentations.read";
    public const string DomainPresentationsWritePermissionId = "domain.presentations.Write";

    /// <summary>
    /// Registration runs during static initialization; reading only the const ids never triggers
    /// it, since consts are inlined.
    /// </summary>
    public static readonly PermissionDescription DomainPresentationsRead = PermissionDescriptionMap.AddPermission(DomainPresentationsReadPermissionId);
    public static readonly PermissionDescription DomainPresentationsWrite = PermissionDescriptionMap.AddPermission(DomainPresentationsWritePermissionId);
}
