/*
 * Defines the whiteboard permission ids and registers each one with PermissionDescriptionMap under
 * the "talk" group when the class is first used. It then builds the permission sets for each role,
 * with each set extending the one before it: content editor, then editor, then owner. The viewer
 * set stands apart. Roles reads these internal arrays to build its roles.
 */
using System.Linq;

using TelnoVik.Talk.Permissions.Abstractions.Entities;

namespace TelnoVik.Talk.Whiteboards.Permissions;

public static class Permission
{
    public const string ReadId = "whiteboards.read";
    public const string EditId = "whiteboards.edit";
    public const string CopyId = "whiteboards.copy";
    public const string DeleteId = "whiteboards.delete";
    public const string AccessReadId = "whiteboards.access.read";
    public const string AccessEditId = "whiteboards.access.edit";
    public const string AccessRequestReadId = "whiteboards.accessRequest.read";
    public const string AccessRequestEditId = "whiteboards.accessRequest.edit";
    public const string AccessEditOwnerId = "whiteboards.access.editOwner";
    public const string MetaInformationEditId = "whiteboards.metaInfromation.edit";
    public const string DomainWhiteboardsGetId = "domain.whiteboards.get";

    /// <summary>
    /// Each AddPermission call runs once, during static initialization, and the returned
    /// description is kept so that the role arrays below can read its PermissionId.
    /// </summary>
    public static readonly PermissionDescription Read = PermissionDescriptionMap.AddPermission(ReadId, null, "talk");
    public static readonly PermissionDescription Edit = PermissionDescriptionMap.AddPermission(EditId, null, "talk");
    public static readonly PermissionDescription Copy = PermissionDescriptionMap.AddPermission(CopyId, null, "talk");
    public static readonly PermissionDescription Delete = PermissionDescriptionMap.AddPermission(DeleteId, null, "talk");
    public static readonly PermissionDescription AccessRead = PermissionDescriptionMap.AddPermission(AccessReadId, null, "talk");
    public static readonly PermissionDescription AccessEdit = PermissionDescriptionMap.AddPermission(AccessEditId, null, "talk");
    public static readonly PermissionDescription AccessRequestRead = PermissionDescriptionMap.AddPermission(AccessRequestReadId, null, "talk");
    public static readonly PermissionDescription AccessRequestEdit = PermissionDescriptionMap.AddPermission(AccessRequestEditId, null, "talk");
    public static readonly PermissionDescription AccessEditOwner = PermissionDescriptionMap.AddPermission(AccessEditOwnerId, null, "talk");
    public static readonly PermissionDescription MetaInformationEdit = PermissionDescriptionMap.AddPermission(MetaInformationEditId, null, "talk");
    public static readonly PermissionDescription DomainWhiteboardsGet = PermissionDescriptionMap.AddPermission(DomainWhiteboardsGetId, null, "talk");

    /// <summary>
    /// Static fields initialize in the order they are written, so these arrays must stay below the
    /// descriptions they read; moving one above would hit a null description while the type
    /// initializes.
    /// </summary>
    internal static readonly string[] ContentEditorPermissions =
    [
        Read.PermissionId,
        AccessRead.PermissionId,
    ];

    /// <summary>
    /// Built by appending to ContentEditorPermissions, which must therefore be declared first. The
    /// result has 5 ids: Read, AccessRead, Edit, Copy, AccessEdit.
    /// </summary>
    internal static readonly string[] EditorPermissions = ContentEditorPermissions
        .Concat(
            [
                Edit.PermissionId,
                Copy.PermissionId,
                AccessEdit.PermissionId,
            ])
        .ToArray();

    /// <summary>
    /// Extends the 5 editor ids with 4 more, giving 9, so an owner holds every editor permission
    /// plus metadata editing, deletion and access-request handling.
    /// </summary>
    internal static readonly string[] OwnerPermissions = EditorPermissions
        .Concat(
            [
                MetaInformationEdit.PermissionId,
                Delete.PermissionId,
                AccessRequestRead.PermissionId,
                AccessRequestEdit.PermissionId,
            ])
        .ToArray();

    /// <summary>
    /// Holds only Read, so a viewer lacks even AccessRead, unlike a content editor.
    /// </summary>
    internal static readonly string[] ViewerPermissions = [Read.PermissionId];
}
