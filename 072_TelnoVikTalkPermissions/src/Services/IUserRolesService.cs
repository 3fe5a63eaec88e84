/*
 * Contract for managing domain roles and user role membership. It covers listing, creating,
 * updating and deleting roles, handling default roles per DefaultUserRoleType, mapping users to
 * roles in both directions, and checking administrator or support status. DeleteRole,
 * ChangeUserRoles and DeleteUserFromRoles take an AuditLogInfo, while clearing the role cache is a
 * separate call.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoVik.Talk.AuditLog;
using TelnoVik.Talk.Permissions.Abstractions;
using TelnoVik.Talk.Permissions.Abstractions.Entities;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.UserRoles.WebService.Api;

namespace TelnoVik.Talk.Permissions.Services;

public interface IUserRolesService
{
    Task<UserRoleInfo[]> GetDomainRoles(UserDomain domain, bool includeClientInvisible);
    Task<UserRole> EnsureRole(UserDomain domain, string roleId, bool includeUsersCount);
    Task<UserRoleDescription> CreateRole(UserDomain domain, CreateUserRoleParams createUserRoleParams);
    Task<UserRoleDescription> UpdateRole(UserDomain domain, string roleId, UpdateUserRoleParams updateUserRoleParams);
    Task<bool> DeleteRole(UserDomain domain, string roleId, AuditLogInfo auditLogInfo);
    Task<UserRoleDescription> GetDomainDefaultRole(UserDomain domain, DefaultUserRoleType defaultUserRoleType);
    Task<UserRoleDescription[]> GetDomainDefaultRoles(UserDomain domain);
    Task ChangeDomainDefaultRole(UserDomain domain, DefaultUserRoleType defaultUserRoleType, PermissionRef[] permissionsRefs);
    Task<string[]> GetUserIdsByRole(UserDomain domain, string roleId);
    Task<UserRoleInfo[]> GetRolesByUserId(UserDomain domain, string userId, bool includeClientInvisible);
    Task<UserRoleDescription[]> GetRolesWithPermissionsByUserId(UserDomain domain, string userId, bool includeClientInvisible);
    Task<UsersRolesDescription[]> GetRolesWithPermissionsByUserIds(UserDomain domain, string[] userIds, bool includeClientInvisible);
    Task<UsersRolesInfo[]> GetRolesByUserIds(UserDomain domain, string[] userIds, bool includeClientInvisible);
    /// <summary>
    /// The only method here with a useCache parameter.
    /// </summary>
    Task<List<ApiUserRoleInfo>> GetUsersGroupRoles(UserDomain domain, string[] userIds, bool useCache);
    /// <summary>
    /// Two overloads: this one takes only users, and the next also takes a domain. Both return a
    /// map from a string key to arrays of role ids.
    /// </summary>
    Task<Dictionary<string, string[]>> GetUsersRoleIds(IReadOnlyCollection<User> users);
    Task<Dictionary<string, string[]>> GetUsersRoleIds(UserDomain domain, IReadOnlyCollection<User> users);
    /// <summary>
    /// Added and removed role ids come as separate arrays in one call, not as a replacement set.
    /// </summary>
    Task ChangeUserRoles(UserDomain domain, string userId, string[] addedRoleIds, string[] removedRoleIds, AuditLogInfo auditLogInfo);
    Task DeleteUserFromRoles(UserDomain domain, string userId, AuditLogInfo auditLogInfo);
    Task<bool> IsSupportAdministrator(User user);
    Task<bool> IsSupport(User user);
    Task<bool> IsDomainAdministrator(User user);
    Task<User[]> GetDomainAdministrators(UserDomain domain);
    /// <summary>
    /// Takes a domain and a user id rather than a User, unlike IsDomainAdministrator.
    /// </summary>
    Task<bool> IsLastDomainAdministrator(UserDomain domain, string userId);
    /// <summary>
    /// Takes only user ids, with no domain, unlike
    /// IActorPermissionsService.InvalidatePermissionsCache, which also needs a domain id.
    /// </summary>
    Task InvalidateUserRolesCache(string[] userIds);
}
