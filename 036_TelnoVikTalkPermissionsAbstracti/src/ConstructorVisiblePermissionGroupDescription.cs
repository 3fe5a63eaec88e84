/*
 * Constructor-visible permission that keeps only its sub-permissions' ids; a null sub-permission
 * array gives an empty id list.
 */
namespace TelnoVik.Talk.Permissions.Abstractions.Entities;

public class ConstructorVisiblePermissionGroupDescription(
    string productid,
    string id,
    string title,
    params PermissionDescription[]? subPermissions)
    : PermissionDescription(productid, id, title, constructorVisible : true, subPermissionIds : subPermissions?.Select(p => p.PermissionId).ToArray());
