/*
 * Permission description that is always marked constructor-visible and carries no sub-permission
 * ids.
 */
using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.Permissions.Abstractions.Entities;

public class ConstructorVisiblePermissionDescription(
    string productId,
    string id,
    string title)
    : PermissionDescription(productId, id, title, constructorVisible : true);
