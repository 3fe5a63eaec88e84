/*
 * Declares the asynchronous contract of the user-roles web service client. It covers reading and
 * changing roles, default roles, user-role assignments, products, and per-resource roles and
 * access. Each method takes an optional per-call timeout as its last parameter, and the module
 * registers one shared implementation for it.
 */
using TelnoVik.Talk.UserRoles.WebService.Api;
using TelnoVik.Talk.UserRoles.WebService.Api.Resources;

namespace TelnoVik.Talk.UserRoles.WebService.Client;

public interface IUserRolesWebServiceClient
{
    /// <summary>
    /// ProductIds: null - всё что есть, пустой массив - ничего.
    /// </summary>
    Task<ApiUserRolesProductPermissions[]> GetPermissions(string[]? productIds = null, TimeSpan? timeout = null);

    /// <summary>
    /// includePermissions chooses whether returned role infos carry permissions; productIds is
    /// required here, unlike the nullable filter of GetPermissions.
    /// </summary>
    Task<ApiUserRoleInfo[]> GetDomainRoles(string domainId, string[] productIds, bool includePermissions, TimeSpan? timeout = null);

    Task<ApiUserRoleInfo> GetDefaultRole(string domainId, ApiDefaultUserRoleType defaultUserRoleType, string[] productIds, TimeSpan? timeout = null);

    Task<ApiUserRoleInfo[]> GetDefaultRoles(string domainId, string[] productIds, TimeSpan? timeout = null);

    /// <summary>
    /// Mutating calls such as this one, DeleteRole, ChangeUserRoles and DeleteUser take an
    /// ApiAuditLogInfo along with the change.
    /// </summary>
    Task ChangeDefaultRole(string domainId, ApiDefaultUserRoleType defaultUserRoleType, ApiPermissionRef[] permissionRefs, ApiAuditLogInfo auditLogInfo, TimeSpan? timeout = null);

    Task<ApiUserRoleInfo> CreateRole(string domainId, ApiCreateUserRoleParams createUserRoleParams, TimeSpan? timeout = null);

    Task<ApiUserRoleInfo> UpdateRole(string domainId, string roleId, ApiUpdateUserRoleParams updateUserRoleParams, TimeSpan? timeout = null);

    /// <summary>
    /// Unlike the other mutating calls, this one yields a bool.
    /// </summary>
    Task<bool> DeleteRole(string domainId, string roleId, ApiAuditLogInfo auditLogInfo, TimeSpan? timeout = null);

    Task<ApiUserRole> GetRole(string domainId, string roleId, bool includeUsersCount, TimeSpan? timeout = null);

    Task<ApiUserRoleAssignment[]> GetRoleMembers(string domainId, string roleId, TimeSpan? timeout = null);

    Task<ApiUserRoleInfo[]> GetUserRoles(string domainId, string userId, string[] productIds, bool includePermissions, TimeSpan? timeout = null);

    /// <summary>
    /// This overload is scoped to one domain and product set; the overload below takes only user
    /// ids and returns ApiUserRoles.
    /// </summary>
    Task<ApiUsersRolesInfo[]> GetUsersRoles(string domainId, string[] userIds, string[] productIds, bool includePermissions, TimeSpan? timeout = null);

    Task<ApiUserRoleInfo[]> GetUsersGroupRoles(string domainId, string[] userIds, string[] productIds, TimeSpan? timeout = null);

    Task<ApiUserRoles[]> GetUsersRoles(string[] userIds, TimeSpan? timeout = null);

    /// <summary>
    /// modifiedFrom, take and skip are all nullable and default to null, so callers may pass any of
    /// them or none.
    /// </summary>
    Task<ApiUserRoles[]> GetModifiedUsersRoles(DateTime? modifiedFrom = null, int? take = null, int? skip = null, TimeSpan? timeout = null);

    Task ChangeUserRoles(string domainId, string userId, string[] addedRoleIds, string[] removedRoleIds, ApiAuditLogInfo auditLogInfo, TimeSpan? timeout = null);

    Task DeleteUser(string domainId, string userId, ApiAuditLogInfo auditLogInfo, TimeSpan? timeout = null);

    Task<ApiProduct> GetProduct(string productId, TimeSpan? timeout = null);

    Task<ApiProduct> ActualizeProduct(string productId, ApiProduct product, TimeSpan? timeout = null);

    Task<int> MigrateUserRoleAssignments(string domainId, TimeSpan? timeout = null);


    /// <summary>
    /// includePermissions defaults to false here, while the domain-level role queries make the
    /// caller pass it.
    /// </summary>
    Task<ApiResourceRoles> GetResourceRoles(ApiResourceType resourceType, bool includePermissions = false, TimeSpan? timeout = null);

    Task SetResourceRoles(ApiResourceType resourceType, ApiResourceRoles resourceRoles, TimeSpan? timeout = null);

    Task<ApiUserResourcePermissions> GetUserResourcePermissions(string domainId, ApiResourceType resourceType, string resourceId, string userId, TimeSpan? timeout = null);

    Task<ApiUserResourceRole> GetUserResourceRole(string domainId, ApiResourceType resourceType, string resourceId, string userId, TimeSpan? timeout = null);

    /// <summary>
    /// Batch form of GetUserResourceRole, taking any sequence of resource ids for a single user.
    /// </summary>
    Task<ApiUserResourcesRoles> GetUserResourcesRoles(string domainId, ApiResourceType resourceType, IEnumerable<string> resourceIds, string userId, TimeSpan? timeout = null);

    Task<ApiResourceUsers> GetResourceUsers(string domainId, ApiResourceType resourceType, string resourceId, TimeSpan? timeout = null);

    Task ChangeResourceUsersAccess(string domainId, ApiResourceType resourceType, string resourceId, ApiChangeResourceAccessRequest request, TimeSpan? timeout = null);

    /// <summary>
    /// Pages by a token instead of skip and take; take defaults to 1000 per page.
    /// </summary>
    Task<ApiUsersRolesPage> GetCreatedUsersRoles(string domainId, string pageToken, int take = 1000, TimeSpan? timeout = null);
}
