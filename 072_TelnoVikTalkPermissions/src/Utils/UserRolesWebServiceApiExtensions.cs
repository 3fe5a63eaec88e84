/*
 * Converts between the role service's web API entities and this module's permission and role
 * models, filtering by user domain on the way in. Incoming role lists are narrowed by client
 * visibility and by IsRoleEnabledInDomain, and each role's permissions are then filtered per
 * permission through PermissionsUtils.IsPermissionEnabledInDomain. Outgoing create and update
 * parameters copy fields one to one and attach audit data built from the given logger. A missing
 * list of permissions or sub-permissions is replaced by an empty array before mapping.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Extensions.Logging;

using TelnoVik.Talk.AuditLog;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Permissions.Abstractions;
using TelnoVik.Talk.Permissions.Abstractions.Entities;
using TelnoVik.Talk.Permissions.Model;
using TelnoVik.Talk.UserRoles.WebService.Api;

namespace TelnoVik.Talk.Permissions.Utils;

internal static class UserRolesWebServiceApiExtensions
{
    /// <summary>
    /// Permissions that are not enabled in the domain are dropped, so the result can be shorter
    /// than the API list; every kept entry takes its product id from the enclosing product.
    /// </summary>
    public static PermissionDescription[] ToPermissionDescriptions(this ApiUserRolesProductPermissions apiEntity, UserDomain domain)
    {
        return apiEntity.Permissions
                        .Where(x => PermissionsUtils.IsPermissionEnabledInDomain(apiEntity.ProductId, x.Id, domain))
                        .Select(x =>
                                new PermissionDescription(apiEntity.ProductId, x.Id, x.Title, x.ConstructorVisible, x.SubPermissionIds ?? Array.Empty<string>())
                                {
                                    ClientVisible = x.ClientVisible,
                                }).ToArray();
    }

    /// <summary>
    /// Only called with a non-null array: both role mappers substitute an empty array for null
    /// Permissions first. The Disabled flag is copied unchanged; the domain decides only whether an
    /// entry is kept.
    /// </summary>
    private static PermissionValue[] ToPermissionValues(this ApiPermissionValue[] apiEntities, UserDomain domain)
    {
        return apiEntities
               .Where(x => PermissionsUtils.IsPermissionEnabledInDomain(x.ProductId, x.PermissionId, domain))
               .Select(x =>
                       new PermissionValue(new PermissionRef(x.ProductId, x.PermissionId))
                       {
                           Disabled = x.Disabled,
                       }).ToArray();
    }

    public static ApiPermissionRef[] ToApiPermissionRefs(this IEnumerable<PermissionRef> permissionRefs)
    {
        return permissionRefs.Select(x =>
                                         new ApiPermissionRef
                                         {
                                             ProductId = x.ProductId,
                                             PermissionId = x.PermissionId,
                                         }).ToArray();
    }

    /// <summary>
    /// A predefined role, found by RoleId, uses its own domain rule. Any other role is enabled when
    /// at least one of its permissions is enabled in the domain, and when Permissions is null. An
    /// empty array gives false, so a custom role with no permissions counts as disabled. Example: a
    /// custom role with two permissions, only one of them enabled in the domain, is enabled.
    /// </summary>
    public static bool IsRoleEnabledInDomain(this ApiUserRoleInfo role, UserDomain domain)
    {
        return !PredefinedUserRoles.TryGet(role.RoleId, out var predefinedUserRole)
                   ? role.Permissions?.Any(p => PermissionsUtils.IsPermissionEnabledInDomain(p.ProductId, p.PermissionId, domain)) ?? true
                   : predefinedUserRole.IsEnabledInDomain(domain);
    }

    /// <summary>
    /// Filters by client visibility first and then by domain. The second filter calls
    /// IsRoleEnabledInDomain for each remaining role.
    /// </summary>
    public static UserRoleInfo[] ToUserRoleInfos(this ApiUserRoleInfo[] apiEntities, UserDomain domain, bool includeClientInvisible)
    {
        return apiEntities.Where(x => includeClientInvisible || x.ClientVisible)
                          .Where(x => IsRoleEnabledInDomain(x, domain))
                          .Select(x =>
                                      new UserRoleInfo(x.RoleId, x.Title, x.ClientVisible)
                                      {
                                          Description = x.Description,
                                          Editable = x.Editable,
                                      }).ToArray();
    }

    /// <summary>
    /// The two filters match ToUserRoleInfos, but each surviving role is fully mapped, with its
    /// permissions, through ToUserRoleDescription.
    /// </summary>
    public static UserRoleDescription[] ToUserRoleDescriptions(this ApiUserRoleInfo[] apiEntities, UserDomain domain, bool includeClientInvisible)
    {
        return apiEntities.Where(x => includeClientInvisible || x.ClientVisible)
                          .Where(x => IsRoleEnabledInDomain(x, domain))
                          .Select(x => x.ToUserRoleDescription(domain)).ToArray();
    }

    /// <summary>
    /// Every user stays in the result, even when all of their roles are filtered out; such a user
    /// gets an empty Roles array.
    /// </summary>
    public static UsersRolesDescription[] ToUsersRolesDescriptions(this List<ApiUsersRolesInfo> apiEntities, UserDomain domain, bool includeClientInvisible)
    {
        return apiEntities.Select(x => new UsersRolesDescription
                          {
                              UserId = x.UserId,
              Roles = x.Roles.ToUserRoleDescriptions(domain, includeClientInvisible),
                      }).ToArray();
    }

    /// <summary>
    /// The disabled flag is the negation of IsRoleEnabledInDomain. Callers that map a single role
    /// this way therefore get a role that is marked as disabled rather than dropped. The
    /// permissions attached are only those enabled in the domain.
    /// </summary>
    public static UserRoleDescription ToUserRoleDescription(this ApiUserRoleInfo role, UserDomain domain)
    {
        return new UserRole(role.RoleId, role.Title, role.ClientVisible, !role.IsRoleEnabledInDomain(domain), (role.Permissions ?? Array.Empty<ApiPermissionValue>()).ToPermissionValues(domain))
               {
                   Description = role.Description,
                   Editable = role.Editable,
               };
    }

    /// <summary>
    /// Same mapping as ToUserRoleDescription, but it returns the concrete UserRole and also copies
    /// UsersCount.
    /// </summary>
    public static UserRole ToUserRole(this ApiUserRole role, UserDomain domain)
    {
        return new UserRole(role.RoleId, role.Title, role.ClientVisible, !role.IsRoleEnabledInDomain(domain), (role.Permissions ?? Array.Empty<ApiPermissionValue>()).ToPermissionValues(domain))
               {
                   Description = role.Description,
                   Editable = role.Editable,
                   UsersCount = role.UsersCount,
               };
    }

    /// <summary>
    /// The role id comes from the caller, not from the create parameters. A fresh audit record is
    /// created from the logger on each call.
    /// </summary>
    public static ApiCreateUserRoleParams ToApiCreateUserRoleParams(this CreateUserRoleParams createUserRoleParams, string roleId, ILogger logger)
    {
        return new ApiCreateUserRoleParams
               {
                   RoleId = roleId,
                   Title = createUserRoleParams.Title,
                   Description = createUserRoleParams.Description,
                   Permissions = createUserRoleParams.Permissions.Select(ToApiUserRolePermissionParam).ToArray(),
                   AuditLogInfo = AuditLogInfo.Create(logger).ToApiAuditLogInfo(),
               };
    }

    /// <summary>
    /// Unlike the create mapping, no role id is set here. Permissions and audit data are built the
    /// same way as for creation.
    /// </summary>
    public static ApiUpdateUserRoleParams ToApiUpdateUserRoleParams(this UpdateUserRoleParams updateUserRoleParams, ILogger logger)
    {
        return new ApiUpdateUserRoleParams
               {
                   Title = updateUserRoleParams.Title,
                   Description = updateUserRoleParams.Description,
                   Permissions = updateUserRoleParams.Permissions.Select(ToApiUserRolePermissionParam).ToArray(),
                   AuditLogInfo = AuditLogInfo.Create(logger).ToApiAuditLogInfo(),
               };
    }

    /// <summary>
    /// A plain field copy, shared by the create and update mappings as a method group.
    /// </summary>
    private static ApiUserRolePermissionParam ToApiUserRolePermissionParam(UserRolePermissionParam userRolePermissionParam)
    {
        return new ApiUserRolePermissionParam
               {
                   ProductId = userRolePermissionParam.ProductId,
                   PermissionId = userRolePermissionParam.PermissionId,
                   Disabled = userRolePermissionParam.Disabled,
               };
    }

    /// <summary>
    /// Copies every audit field across unchanged. Nothing is defaulted or validated here.
    /// </summary>
    public static ApiAuditLogInfo ToApiAuditLogInfo(this AuditLogInfo talkApiAuditLogInfo)
    {
        return new ApiAuditLogInfo
               {
                   DomainId = talkApiAuditLogInfo.DomainId,
                   ActorId = talkApiAuditLogInfo.ActorId,
                   SessionId = talkApiAuditLogInfo.SessionId,
                   ActorIp = talkApiAuditLogInfo.ActorIp,
                   ActorType = talkApiAuditLogInfo.ActorType,
                   DeviceId = talkApiAuditLogInfo.DeviceId,
                   Email = talkApiAuditLogInfo.Email,
                   Timestamp = talkApiAuditLogInfo.Timestamp,
               };
    }

    // NOTE Название типов от сервиса ролей, соответствия c ApiDefaultUserRoleType лучше не ломать: такие роли будут не найдены.
    public static ApiDefaultUserRoleType ToApiDefaultUserRoleType(this DefaultUserRoleType defaultUserRoleType)
    {
        // Each type maps to the service type of the same name. Any value not listed throws rather
        // than sending an unknown type.
        return defaultUserRoleType switch
               {
                   DefaultUserRoleType.User => ApiDefaultUserRoleType.User,
                   DefaultUserRoleType.AnonymousUser => ApiDefaultUserRoleType.AnonymousUser,
                   DefaultUserRoleType.Guest => ApiDefaultUserRoleType.Guest,
                   _ => throw new ArgumentOutOfRangeException(nameof(defaultUserRoleType), defaultUserRoleType, "Неизвестный тип дефолтной роли"),
               };
    }
}
