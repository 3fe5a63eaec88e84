/*
 * Manages user roles for a domain by forwarding calls to a user-roles web service client and
 * mapping its API objects into model types. Before a role or default role is created or changed,
 * every referenced permission is checked against the domain's permission map, so nothing is sent
 * when one fails. Per-user role lists are cached for three minutes under a key built from the user
 * id alone; InvalidateUserRolesCache removes those entries. Multi-user lookups go through
 * SendGetUsersRoles, which splits user ids into chunks of 250. ChangeUserRoles checks every added
 * and removed role and blocks removing the admin role from the only active administrator.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.AuditLog;
using TelnoVik.Talk.Common.Exceptions;
using TelnoVik.Talk.DistributedCache.Abstractions;
using TelnoVik.Talk.Permissions.Abstractions;
using TelnoVik.Talk.Permissions.Abstractions.Entities;
using TelnoVik.Talk.Permissions.Model;
using TelnoVik.Talk.Permissions.Utils;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Platform.UserDomains.Extensions;
using TelnoVik.Talk.Platform.UserDomains.Services;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Platform.Users.Services;
using TelnoVik.Talk.UserRoles.WebService.Api;
using TelnoVik.Talk.UserRoles.WebService.Client;

namespace TelnoVik.Talk.Permissions.Services;

public class UserRolesService : IUserRolesService
{
    public UserRolesService(
        IUserRolesWebServiceClient userRolesWebServiceClient,
        ILogger<UserRolesService> logger,
        IUserDomainsService domainServices,
        IUsersService usersService,
        IPermissionsService permissionsService,
        ITalkDistributedCache cache)
    {
        this.userRolesWebServiceClient = userRolesWebServiceClient;
        this.logger = logger;
        this.domainServices = domainServices;
        this.usersService = usersService;
        this.permissionsService = permissionsService;
        this.cache = cache;
    }

    /// <summary>
    /// The client is asked with its last flag false; visibility filtering is then done locally by
    /// ToUserRoleInfos using includeClientInvisible.
    /// </summary>
    public async Task<UserRoleInfo[]> GetDomainRoles(UserDomain domain, bool includeClientInvisible)
    {
        var response = await userRolesWebServiceClient.GetDomainRoles(domain.Id, domain.GetProductIds().ToArray(), false);
        return response
               .ToUserRoleInfos(domain, includeClientInvisible);
    }

    /// <summary>
    /// A null reply from the client becomes a NotFoundException, so callers never get a null role.
    /// </summary>
    public async Task<UserRole> EnsureRole(UserDomain domain, string roleId, bool includeUsersCount)
    {
        var role = await userRolesWebServiceClient.GetRole(domain.Id, roleId, includeUsersCount);
        if (role is null)
            throw new NotFoundException("Роль не найдена", LogLevel.Warning, "Ошибка при получении информации о роли");
        return role.ToUserRole(domain);
    }

    /// <summary>
    /// Permissions are validated before anything is sent, so an unknown or unavailable permission
    /// aborts creation with no remote call. The role id is a fresh GUID string made here, not by
    /// the service.
    /// </summary>
    public async Task<UserRoleDescription> CreateRole(UserDomain domain, CreateUserRoleParams createUserRoleParams)
    {
        var permissionWithProductIds = createUserRoleParams.Permissions.Select(x => new PermissionRef(x.ProductId, x.PermissionId));
        await ValidatePermissions(domain, permissionWithProductIds);

        var roleId = Guid.NewGuid().ToString();
        var response = await userRolesWebServiceClient.CreateRole(domain.Id, createUserRoleParams.ToApiCreateUserRoleParams(roleId, logger));
        return response
               .ToUserRoleDescription(domain);
    }

    /// <summary>
    /// Uses the same permission validation as CreateRole; the role id is passed through as given.
    /// </summary>
    public async Task<UserRoleDescription> UpdateRole(UserDomain domain, string roleId, UpdateUserRoleParams updateUserRoleParams)
    {
        var permissionWithProductIds = updateUserRoleParams.Permissions.Select(x => new PermissionRef(x.ProductId, x.PermissionId));
        await ValidatePermissions(domain, permissionWithProductIds);

        var response = await userRolesWebServiceClient.UpdateRole(domain.Id, roleId, updateUserRoleParams.ToApiUpdateUserRoleParams(logger));
        return response
               .ToUserRoleDescription(domain);
    }

    public async Task<bool> DeleteRole(UserDomain domain, string roleId, AuditLogInfo auditLogInfo)
    {
        return await userRolesWebServiceClient.DeleteRole(domain.Id, roleId, auditLogInfo.ToApiAuditLogInfo());
    }

    /// <summary>
    /// Unlike GetDomainDefaultRoles, the returned role is not filtered by IsRoleEnabledInDomain.
    /// </summary>
    public async Task<UserRoleDescription> GetDomainDefaultRole(UserDomain domain, DefaultUserRoleType defaultUserRoleType)
    {
        var role = await userRolesWebServiceClient.GetDefaultRole(domain.Id, defaultUserRoleType.ToApiDefaultUserRoleType(), domain.GetProductIds().ToArray());
        return role.ToUserRoleDescription(domain);
    }

    /// <summary>
    /// Default roles not enabled in the domain are dropped, so the result can be shorter than the
    /// service reply.
    /// </summary>
    public async Task<UserRoleDescription[]> GetDomainDefaultRoles(UserDomain domain)
    {
        var roles = await userRolesWebServiceClient.GetDefaultRoles(domain.Id, domain.GetProductIds().ToArray());
        return roles.Where(x => x.IsRoleEnabledInDomain(domain))
                    .Select(x => x.ToUserRoleDescription(domain))
                    .ToArray();
    }

    /// <summary>
    /// Audit information is built here with AuditLogInfo.Create rather than taken from the caller,
    /// and validation runs after the log line but before the change is sent.
    /// </summary>
    public async Task ChangeDomainDefaultRole(UserDomain domain, DefaultUserRoleType defaultUserRoleType, PermissionRef[] permissionsRefs)
    {
        logger.LogInformation("Изменение разрешений дефолтной роли с типом {defaultUserRoleType}. Разрешения {permissions}", defaultUserRoleType, permissionsRefs);
        await ValidatePermissions(domain, permissionsRefs);
        await userRolesWebServiceClient.ChangeDefaultRole(domain.Id, defaultUserRoleType.ToApiDefaultUserRoleType(), permissionsRefs.ToApiPermissionRefs(), AuditLogInfo.Create(logger).ToApiAuditLogInfo());
    }

    public async Task<string[]> GetUserIdsByRole(UserDomain domain, string roleId)
    {
        var response = await userRolesWebServiceClient.GetRoleMembers(domain.Id, roleId);
        return response
               .Select(x => x.UserId)
               .ToArray();
    }

    /// <summary>
    /// Any exception from the lookup or the mapping is logged and turned into an empty array, so
    /// callers cannot tell a failure from a user with no roles.
    /// </summary>
    public async Task<UserRoleInfo[]> GetRolesByUserId(UserDomain domain, string userId, bool includeClientInvisible)
    {
        try
        {
            var response = await GetUserRolesInternal(domain.Id, userId, domain.GetProductIds().ToArray(), false);
            return response.ToUserRoleInfos(domain, includeClientInvisible);
        }
        catch (Exception e)
        {
            logger.LogError(e, "Ошибка получения ролей пользователя, используются роли по умолчанию");
            return Array.Empty<UserRoleInfo>();
        }
    }

    /// <summary>
    /// Overload with an empty product list, used by the role checks below.
    /// </summary>
    private async Task<ApiUserRoleInfo[]> GetUserRolesInternal(string domainId, string userId, bool includePermissions)
    {
        return await GetUserRolesInternal(domainId, userId, Array.Empty<string>(), includePermissions);
    }

    /// <summary>
    /// The cache key depends only on the user id, not on domain, products or includePermissions.
    /// With includePermissions true the service is always queried and the result overwrites the
    /// cache entry; with false the cached entry is returned if present, whichever path stored it,
    /// otherwise the service is queried and its reply cached for CacheTtl.
    /// </summary>
    private async Task<ApiUserRoleInfo[]> GetUserRolesInternal(string domainId, string userId, string[] productIds, bool includePermissions)
    {
        var cacheKey = GetUserRolesCacheKey(userId);
        if (includePermissions)
        {
            var roles = await userRolesWebServiceClient.GetUserRoles(domainId, userId, productIds, true);
            await cache.Set(cacheKey, roles, CacheTtl);
            return roles;
        }

        return await cache.GetOrCreate(cacheKey,
                   async _ => await userRolesWebServiceClient.GetUserRoles(domainId, userId, productIds, false), CacheTtl);
    }

    /// <summary>
    /// Always bypasses the cache read, since includePermissions is true, but refreshes the per-user
    /// cache entry.
    /// </summary>
    public async Task<UserRoleDescription[]> GetRolesWithPermissionsByUserId(UserDomain domain, string userId, bool includeClientInvisible)
    {
        var response = await GetUserRolesInternal(domain.Id, userId, domain.GetProductIds().ToArray(), true);
        return response.ToUserRoleDescriptions(domain, includeClientInvisible);
    }

    /// <summary>
    /// Sends an empty product list instead of the domain's products and does not use the cache.
    /// </summary>
    public async Task<UsersRolesDescription[]> GetRolesWithPermissionsByUserIds(UserDomain domain, string[] userIds, bool includeClientInvisible)
    {
        var usersRolesInfo = await GetRolesByUserIdsInternal(domain, userIds, Array.Empty<string>(), true);
        return usersRolesInfo.ToUsersRolesDescriptions(domain, includeClientInvisible);
    }

    /// <summary>
    /// Same uncached chunked lookup as above but without permissions; each user's roles are mapped
    /// separately, keeping the service's order.
    /// </summary>
    public async Task<UsersRolesInfo[]> GetRolesByUserIds(UserDomain domain, string[] userIds, bool includeClientInvisible)
    {
        var response = await GetRolesByUserIdsInternal(domain, userIds, Array.Empty<string>(), false);
        return response
               .Select(u =>
                   new UsersRolesInfo
                       {
                           UserId = u.UserId,
                           Roles = u.Roles.ToUserRoleInfos(domain, includeClientInvisible),
                       })
               .ToArray();
    }

    /// <summary>
    /// With useCache the key is the domain id plus the user ids joined by commas in the given
    /// order, so ["a","b"] and ["b","a"] produce separate entries. These entries are not removed by
    /// InvalidateUserRolesCache.
    /// </summary>
    public async Task<List<ApiUserRoleInfo>> GetUsersGroupRoles(UserDomain domain, string[] userIds, bool useCache)
    {
        var productIds = domain.GetProductIds().ToArray();
        if (!useCache)
            return await SendGetUsersRoles(domain, userIds, productIds, userRolesWebServiceClient.GetUsersGroupRoles);

        return await cache.GetOrCreate($"usersGroupRoles_{domain.Id}_{string.Join(",", userIds)}",
                   async _ => await SendGetUsersRoles(domain, userIds, productIds, userRolesWebServiceClient.GetUsersGroupRoles), CacheTtl);
    }

    /// <summary>
    /// Adapts the client's GetUsersRoles to the four-argument delegate SendGetUsersRoles expects,
    /// capturing includePermissions.
    /// </summary>
    private async Task<List<ApiUsersRolesInfo>> GetRolesByUserIdsInternal(UserDomain domain, string[] userIds, string[] productIds, bool includePermissions)
    {
        var usersRoles = await SendGetUsersRoles(domain, userIds, productIds, async (domainId, chunkUserIds, products, timeout) =>
        {
            var usersRolesResponse = await userRolesWebServiceClient.GetUsersRoles(domainId, chunkUserIds, products, includePermissions, timeout);
            return usersRolesResponse;
        });
        return usersRoles;
    }

    /// <summary>
    /// Users are grouped by domain and each group is resolved with one batch call against its own
    /// domain. Users whose domain is not returned by GetByIds are only logged and have no key in
    /// the result, so callers must not assume every input user is present.
    /// </summary>
    public async Task<Dictionary<string, string[]>> GetUsersRoleIds(IReadOnlyCollection<User> users)
    {
        var domainIds = users
                        .Select(u => u.DomainId)
                        .Distinct()
                        .ToArray();
        // All distinct domain ids are fetched in one call before the loop.
        var domains = await domainServices.GetByIds(domainIds, false);
        var result = new Dictionary<string, string[]>();
        foreach (var group in users.GroupBy(u => u.DomainId))
        {
            var domainId = group.Key;
            var groupUsers = group.ToArray();
            if (!domains.TryGetValue(domainId, out var domain))
            {
                logger.LogWarning("Пользователи {userIds} с неизвестным пространством {domainId}",
                    groupUsers.Select(u => u.Id).ToArray(),
                    domainId);
            }
            else
            {
                await GetUsersClientVisibleRolesInternal(domain, groupUsers, result);
            }
        }

        return result;
    }

    /// <summary>
    /// Unlike the overload above, every user is looked up in the given domain, whatever its own
    /// DomainId.
    /// </summary>
    public async Task<Dictionary<string, string[]>> GetUsersRoleIds(UserDomain domain, IReadOnlyCollection<User> users)
    {
        var result = new Dictionary<string, string[]>();
        await GetUsersClientVisibleRolesInternal(domain, users, result);
        return result;
    }

    /// <summary>
    /// Fills result with the ids of client-visible roles enabled in the domain for each user; users
    /// missing from the reply get an empty array. Dictionary.Add throws on a user id already
    /// present, so duplicate users in the input, or a user already in result, raise an exception;
    /// ToDictionary likewise throws if the reply repeats a user id.
    /// </summary>
    private async Task GetUsersClientVisibleRolesInternal(UserDomain domain, IReadOnlyCollection<User> users, Dictionary<string, string[]> result)
    {
        // Requested without a product filter and without the cache, so the result reflects the
        // service's current state.
        var usersRoles = await userRolesWebServiceClient.GetUsersRoles(domain.Id, users.Select(u => u.Id).ToArray(), [], false);
        var usersRolesDict = usersRoles.ToDictionary(x => x.UserId, x => x.Roles);

        foreach (var user in users)
        {
            if (usersRolesDict.TryGetValue(user.Id, out var userRoles))
            {
                result.Add(user.Id, userRoles
                                    .Where(r => PermissionsUtils.IsRoleEnabledInDomain(r.RoleId, domain))
                                    .Where(r => PermissionsUtils.IsClientVisibleRole(r.RoleId))
                                    .Select(r => r.RoleId)
                                    .ToArray());
            }
            else
            {
                result.Add(user.Id, []);
            }
        }
    }

    public async Task ChangeUserRoles(UserDomain domain, string userId, string[] addedRoleIds, string[] removedRoleIds, AuditLogInfo auditLogInfo)
    {
        logger.LogInformation("Изменение ролей пользователя - добавлены {addedRoleIds}, удалены {removedRoleIds}", addedRoleIds, removedRoleIds);
        // All domain roles are loaded once and keyed by role id, so each requested id is checked
        // with a dictionary lookup.
        var domainRoles = (await userRolesWebServiceClient.GetDomainRoles(domain.Id, domain.GetProductIds().ToArray(), true))
                                                       .ToDictionary(x => x.RoleId);

        // Every added role must exist in the domain, not be a calculated predefined role, be
        // client-visible and be enabled in the domain; the first failing id throws and no change
        // is sent.
        foreach (var addedRoleId in addedRoleIds)
        {
            if (!domainRoles.TryGetValue(addedRoleId, out var role))
                throw new BadRequestException($"Роль {addedRoleId} не найдена в пространстве",
                    LogLevel.Error, $"Попытка назначить пользователю {{userId}} роль {{roleId}} не найденую в пространстве", userId, addedRoleId);

            if (PredefinedUserRoles.TryGet(addedRoleId, out var predefinedRole) && predefinedRole.Calculated)
                throw new BadRequestException(
                    $"Роль {addedRoleId} не назначаемая",
                    LogLevel.Error,
                    $"Попытка назначить пользователю {{userId}} вычислимую роль {{roleId}}",
                    userId, addedRoleId);

            if (!role.ClientVisible)
                throw new BadRequestException(
                    $"Роль {addedRoleId} не доступна для назначения",
                    LogLevel.Error,
                    $"Попытка назначить пользователю {{userId}} невидимую клиенту роль {{roleId}}",
                    userId, addedRoleId);

            if (!role.IsRoleEnabledInDomain(domain))
                throw new BadRequestException(
                    $"Роль {addedRoleId} не доступна для назначения",
                    LogLevel.Error,
                    $"Попытка назначить пользователю {{userId}} недоступную роль {{roleId}}",
                    userId, addedRoleId);
        }

        // Removed roles face the same checks except the domain-enabled one, so a role that is now
        // disabled in the domain can still be removed.
        foreach (var removedRoleId in removedRoleIds)
        {
            if (!domainRoles.TryGetValue(removedRoleId, out var role))
                throw new BadRequestException($"Роль {removedRoleId} не найдена в пространстве",
                    LogLevel.Error, "Попытка удалить пользователю {userId} роль {roleId} не найденую в пространстве", userId, removedRoleId);

            if (PredefinedUserRoles.TryGet(removedRoleId, out var predefinedRole) && predefinedRole.Calculated)
                throw new BadRequestException(
                    $"Роль {removedRoleId} не назначаемая",
                    LogLevel.Error,
                    $"Попытка удалить пользователю {{userId}} вычислимую роль {{roleId}}",
                    userId, removedRoleId);

            if (!role.ClientVisible)
                throw new BadRequestException(
                    $"Роль {removedRoleId} не доступна для удаления",
                    LogLevel.Error,
                    $"Попытка удалить пользователю {{userId}} невидимую клиенту роль {{roleId}}",
                    userId, removedRoleId);
        }

        // The last-administrator query runs only when the admin role is among the removed ids,
        // saving a service call otherwise.
        var removedAdmin = removedRoleIds.Any(x => x == PredefinedUserRoles.Admin.RoleId);
        if (removedAdmin)
            removedAdmin = await IsLastDomainAdministrator(domain, userId);
        if (removedAdmin)
        {
            throw new BadRequestException(
                "Невозможно удалить роль администратора у единственного администратора пространства",
                LogLevel.Warning,
                "Попытка удалить роль администратора у единственного администратора пространства {userId}",
                userId);
        }

        // Reached only after every check above has passed. The per-user cache entry is not cleared
        // here.
        await userRolesWebServiceClient.ChangeUserRoles(domain.Id, userId, addedRoleIds, removedRoleIds, auditLogInfo.ToApiAuditLogInfo());
    }

    public async Task DeleteUserFromRoles(UserDomain domain, string userId, AuditLogInfo auditLogInfo)
    {
        logger.LogInformation("Удаление пользователя из ролей пользователя");
        await userRolesWebServiceClient.DeleteUser(domain.Id, userId, auditLogInfo.ToApiAuditLogInfo());
    }

    /// <summary>
    /// This and the next two checks read roles through the cache with no product filter and compare
    /// against a literal role id, so a role change may show up only after the cached entry expires
    /// or is invalidated.
    /// </summary>
    public async Task<bool> IsSupportAdministrator(User user)
    {
        var roles = await GetUserRolesInternal(user.DomainId, user.Id, false);
        return roles.Any(x => x.RoleId == "supportAdmin");
    }

    public async Task<bool> IsSupport(User user)
    {
        var roles = await GetUserRolesInternal(user.DomainId, user.Id, false);
        return roles.Any(x => x.RoleId == "support");
    }

    public async Task<bool> IsDomainAdministrator(User user)
    {
        var roles = await GetUserRolesInternal(user.DomainId, user.Id, false);
        return roles.Any(x => x.RoleId == "admin");
    }

    /// <summary>
    /// Admins are found by the literal id "admin"; users reported as inactive are dropped.
    /// </summary>
    public async Task<User[]> GetDomainAdministrators(UserDomain domain)
    {
        var adminIds = await GetUserIdsByRole(domain, "admin");
        var users = await usersService.GetByIds(adminIds, false);
        return users.Where(u => !u.Inactive()).ToArray();
    }

    /// <summary>
    /// True only when exactly one active user holds the admin role and that user is userId.
    /// Example: admins A (active) and B (inactive) leave [A], so the call returns true for A and
    /// false for B. With no active admins it returns false.
    /// </summary>
    public async Task<bool> IsLastDomainAdministrator(UserDomain domain, string userId)
    {
        var response = await userRolesWebServiceClient.GetRoleMembers(domain.Id, PredefinedUserRoles.Admin.RoleId);
        var adminIds = response.Select(x => x.UserId).ToArray();
        var activeUsers = (await usersService.GetByIds(adminIds, false)).Where(u => !u.Inactive()).ToList();
        return activeUsers.Count == 1 && activeUsers[0].Id == userId;
    }

    /// <summary>
    /// A null array is a no-op. Only per-user keys are removed; group-role entries stay until they
    /// expire.
    /// </summary>
    public async Task InvalidateUserRolesCache(string[]? userIds)
    {
        if (userIds is null)
            return;

        foreach (var userId in userIds)
        {
            var cacheKey = GetUserRolesCacheKey(userId);
            await cache.Remove(cacheKey);
        }
    }

    /// <summary>
    /// The domain permission map is fetched even when permissionRefs is empty, in which case
    /// validation passes. Lookup is by PermissionRef, so both product id and permission id must
    /// match.
    /// </summary>
    private async Task ValidatePermissions(UserDomain domain, IEnumerable<PermissionRef> permissionRefs)
    {
        var domainPermissions = await permissionsService.GetDomainPermissionsMap(domain);
        foreach (var permissionRef in permissionRefs)
        {
            // An unknown permission raises NotFoundException, while a known but hidden or disabled
            // one raises BadRequestException.
            if (!domainPermissions.TryGetValue(permissionRef, out var permissionInfo))
                throw new NotFoundException($"Разрешение {permissionRef.PermissionId} не найдено в пространстве", LogLevel.Warning, $"Разрешение {{permissionId}} не найдено в пространстве", permissionRef.PermissionId);

            if (!permissionInfo.ConstructorVisible || !permissionInfo.IsEnabledInDomain(domain))
                throw new BadRequestException($"Разрешение {permissionRef.PermissionId} недоступно", LogLevel.Warning, $"Разрешение {{permissionId}} недоступно", permissionRef.PermissionId);
        }
    }

    /// <summary>
    /// All chunk requests are started before any is awaited, because AddRange enumerates the Select
    /// and so invokes the delegate for every chunk. They are then awaited in order, so results keep
    /// chunk order. Example: 600 ids give chunks of 250, 250 and 100, three requests, matching the
    /// capacity 600 / 250 + 1 = 3. No timeout is passed.
    /// </summary>
    private async Task<List<T>> SendGetUsersRoles<T>(UserDomain domain, string[] userIds, string[] productIds, Func<string, string[], string[], TimeSpan?, Task<T[]>> getUsersRolesRequest)
    {
        var requests = new List<Task<T[]>>(userIds.Length / 250 + 1);
        requests.AddRange(userIds.Chunk(250)
                                 .Select(userIdsChunk => getUsersRolesRequest(domain.Id, userIdsChunk, productIds, null))
        );

        var usersRoles = new List<T>(userIds.Length);
        foreach (var firstTask in requests)
        {
            var response = await firstTask;
            usersRoles.AddRange(response);
        }

        return usersRoles;
    }

    /// <summary>
    /// Per-user key used by GetUserRolesInternal and InvalidateUserRolesCache; both must build it
    /// the same way for invalidation to work.
    /// </summary>
    private static string GetUserRolesCacheKey(string userId)
        => "userRoles_" + userId;

    /// <summary>
    /// Shared lifetime for both the per-user and group-role cache entries.
    /// </summary>
    private static readonly TimeSpan CacheTtl = TimeSpan.FromMinutes(3);
    private readonly IUserRolesWebServiceClient userRolesWebServiceClient;
    private readonly ILogger logger;
    private readonly IUserDomainsService domainServices;
    private readonly IUsersService usersService;

    private readonly IPermissionsService permissionsService;

    private readonly ITalkDistributedCache cache;
}
