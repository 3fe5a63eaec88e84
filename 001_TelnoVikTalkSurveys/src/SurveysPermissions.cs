/*
 * Declares the read and write permissions for domain surveys and adds them to the shared
 * permission map under "talk".
 */
using TelnoVik.Talk.Permissions.Abstractions.Entities;

namespace TelnoVik.Talk.Surveys;

public static class SurveysPermissions
{
    /// <summary>
    /// The IDs are consts, so they are already set when these fields are initialized, whatever
    /// their textual order.
    /// </summary>
    public static readonly PermissionDescription DomainRead =
        PermissionDescriptionMap.AddPermission(DomainReadId, null, "talk");

    public const string DomainReadId = "domain.surveys.read";

    public static readonly PermissionDescription DomainWrite =
        PermissionDescriptionMap.AddPermission(DomainWriteId, null, "talk");

    public const string DomainWriteId = "domain.surveys.write";
}
