/*
 * Wraps the user-roles HTTP API as typed async methods covering permissions, domain roles, default
 * roles, user role assignments, products and per-resource access. The constructor builds one
 * TalkApiClientConfiguration and one ITalkApiSender from the supplied configuration, and every
 * method reuses both together with a shared header array. Each method fills placeholders in a
 * route template from a dictionary, collects optional query parameters as name/value tuples, and
 * sends a GET, POST, PUT, PATCH or DELETE. The raw result then goes through EnsureResponse, which
 * returns the body, or EnsureSuccessful, each given a Russian operation label. Every method
 * accepts an optional per-call timeout that is passed to the sender.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Talk.Platform.Client.Common;
using Talk.Platform.Client.Common.Configuration;
using TelnoVik.Talk.UserRoles.WebService.Api;
using TelnoVik.Talk.UserRoles.WebService.Api.Resources;
using TelnoVik.Talk.UserRoles.WebService.Client.Configuration;

namespace TelnoVik.Talk.UserRoles.WebService.Client;

public class UserRolesWebServiceClient : IUserRolesWebServiceClient
{
    /// <summary>
    /// Fallback request timeout in milliseconds, used only when the configuration leaves
    /// TimeoutInMs null.
    /// </summary>
    private const int DefaultTimeoutInMs = 1000;
    /// <summary>
    /// Built once in the constructor from URL, API key and timeout, and passed unchanged to every
    /// request.
    /// </summary>
    private readonly TalkApiClientConfiguration _config;
    private readonly ITalkApiSender _sender;
    /// <summary>
    /// Starts as an empty array so requests carry no extra headers unless the constructor replaces
    /// it; the same array is sent with every call.
    /// </summary>
    private readonly (string, string)[] _headers = [];

    public UserRolesWebServiceClient(IApiSenderFactory factory, UserRolesWebServiceClientConfiguration config)
    {
        // The timeout comes from config.TimeoutInMs when set, otherwise from DefaultTimeoutInMs;
        // for example, a null setting gives TimeSpan.FromMilliseconds(1000), one second.
        _config = new TalkApiClientConfiguration(config.Url, config.ApiKey, timeout: TimeSpan.FromMilliseconds(config.TimeoutInMs ?? DefaultTimeoutInMs));
        // The throttling sender is chosen only when both ThrottlingQueueSize and
        // ThrottlingCapacityPerCore are set; if either is null, factory.Create() is used and all
        // throttling settings are ignored. ThrottlingDeadlineMs is optional within the throttled
        // branch and is passed as null when absent.
        _sender = config is { ThrottlingQueueSize: not null, ThrottlingCapacityPerCore: not null }
                      ? factory.CreateClientWithThrottling(
                          config.ThrottlingCapacityPerCore.Value,
                          config.ThrottlingQueueSize.Value,
                          config.ThrottlingDeadlineMs is not null ? TimeSpan.FromMilliseconds(config.ThrottlingDeadlineMs.Value) : null)
                      : factory.Create();

        // A null or empty ClientId leaves _headers empty, so no X-Client-Id header is sent;
        // otherwise every request carries it.
        if (!string.IsNullOrEmpty(config.ClientId))
            _headers = [("X-Client-Id", config.ClientId)];
    }

    /// <summary>
    /// Возвращает разрешения группами по продуктам.
    /// </summary>
    public async Task<ApiUserRolesProductPermissions[]> GetPermissions(string[]? productIds = null, TimeSpan? timeout = null)
    {
        // Any product filter is sent as repeated "productId" query parameters; null productIds
        // adds nothing.
        var parameters = new List<(string, string)>();
        parameters.AddRange(ToParameterProductIds(productIds));

        // The sender result is awaited first and then passed to EnsureResponse, whose return value
        // is the array given to the caller.
        return (await _sender.Get<ApiUserRolesProductPermissions[]>(_config, "v1/permissions", headers: _headers, queryParameters: parameters.ToArray(), timeout: timeout))
               .EnsureResponse("Получение разрешений");
    }

    /// <summary>
    /// Возвращает роли пространства.
    /// </summary>
    public async Task<ApiUserRoleInfo[]> GetDomainRoles(string domainId, string[] productIds, bool includePermissions, TimeSpan? timeout = null)
    {
        // Product filters go in first, then the optional includePermissions flag.
        var parameters = new List<(string, string)>();
        parameters.AddRange(ToParameterProductIds(productIds));

        // The flag is added only when true; false leaves it out entirely rather than sending
        // "false".
        if (includePermissions)
            parameters.Add(("includePermissions", "true"));

        // The dictionary key "domainId" must match the {domainId} placeholder in the route
        // template for the value to be substituted.
        return (await _sender.Get<ApiUserRoleInfo[]>(_config, "v1/domains/{domainId}/roles", new Dictionary<string, string> { ["domainId"] = domainId }, headers: _headers, queryParameters: parameters.ToArray(), timeout: timeout))
               .EnsureResponse("Получение ролей");
    }

    /// <summary>
    /// Возвращает дефолтную роль пространства (или продукта).
    /// </summary>
    public async Task<ApiUserRoleInfo> GetDefaultRole(string domainId, ApiDefaultUserRoleType defaultUserRoleType, string[] productIds, TimeSpan? timeout = null)
    {
        // Only product filters are sent as query parameters; the role type travels in the route.
        var parameters = new List<(string, string)>();
        parameters.AddRange(ToParameterProductIds(productIds));

        // The enum value is sent as its ToString() text, which is the member name, so renaming an
        // ApiDefaultUserRoleType member changes the URL.
        return (await _sender.Get<ApiUserRoleInfo>(_config, "v1/domains/{domainId}/roles/defaults/{defaultUserRoleType}", new Dictionary<string, string>
                                                       {
                                                           ["domainId"] = domainId,
                                                           ["defaultUserRoleType"] = defaultUserRoleType.ToString()
                                                       }, headers: _headers, queryParameters: parameters.ToArray(), timeout:
                                                       timeout))
               .EnsureResponse("Получение дефолтной роли пространства");
    }

    /// <summary>
    /// Возвращает все дефолтные роли пространства.
    /// </summary>
    public async Task<ApiUserRoleInfo[]> GetDefaultRoles(string domainId, string[] productIds, TimeSpan? timeout = null)
    {
        // Same product filtering as GetDefaultRole, but without a role type, so the whole set of
        // defaults for the domain is requested.
        var parameters = new List<(string, string)>();
        parameters.AddRange(ToParameterProductIds(productIds));

        return (await _sender.Get<ApiUserRoleInfo[]>(_config, "v1/domains/{domainId}/roles/defaults", new Dictionary<string, string> { ["domainId"] = domainId }, headers: _headers, queryParameters: parameters.ToArray(), timeout: timeout))
               .EnsureResponse("Получение всех дефолтных ролей пространства");
    }
    
    /// <summary>
        /// Меняет дефолтную роль пространства.
        /// </summary>
    public async Task ChangeDefaultRole(
        string domainId,
        ApiDefaultUserRoleType defaultUserRoleType,
        ApiPermissionRef[] permissionRefs,
        ApiAuditLogInfo auditLogInfo,
        TimeSpan? timeout = null)
    {
        // The new permission set and the audit information travel together as the POST body.
        var changeDefaultRoleRequest = new ApiChangeDefaultRoleRequest
            {
                PermissionRefs = permissionRefs,
                AuditLogInfo = auditLogInfo
            };
        // The route uses the same template as GetDefaultRole, with a POST instead of a GET; the
        // method returns nothing after EnsureSuccessful, so callers get no response body.
        var routeParameters = new Dictionary<string, string>
            {
                ["domainId"] = domainId,
                ["defaultUserRoleType"] = defaultUserRoleType.ToString()
            };
        (await _sender.Post(_config, "v1/domains/{domainId}/roles/defaults/{defaultUserRoleType}", changeDefaultRoleRequest, routeParameters, headers: _headers, timeout: timeout)).EnsureSuccessful("Изменение дефолтной роли пространства");
    }

    /// <summary>
    /// Создает роль для пространства.
    /// </summary>
    public async Task<ApiUserRoleInfo> CreateRole(string domainId, ApiCreateUserRoleParams createUserRoleParams, TimeSpan? timeout = null)
    {
        // The creation parameters are the POST body, and the created role comes back as the typed
        // response.
        return (await _sender.Post<ApiCreateUserRoleParams, ApiUserRoleInfo>(_config, "v1/domains/{domainId}/roles", createUserRoleParams, new Dictionary<string, string> { ["domainId"] = domainId }, headers: _headers, timeout: timeout)).EnsureResponse("Добавление роли");
    }

    /// <summary>
    /// Обновляет роль для пространства.
    /// </summary>
    public async Task<ApiUserRoleInfo> UpdateRole(string domainId, string roleId, ApiUpdateUserRoleParams updateUserRoleParams, TimeSpan? timeout = null)
    {
        // Both the domain and the role identifiers are placed in the route.
        var routeParameters = new Dictionary<string, string> { ["domainId"] = domainId, ["roleId"] = roleId };
        // The update is sent as a PUT body, and EnsureResponse returns the updated role.
        return (await _sender.Put<ApiUpdateUserRoleParams, ApiUserRoleInfo>(_config, "v1/domains/{domainId}/roles/{roleId}", updateUserRoleParams, routeParameters, headers: _headers, timeout: timeout)).EnsureResponse("Обновление роли");
    }

    /// <summary>
    /// Удаляет роль в рамках пространства.
    /// </summary>
    public async Task<bool> DeleteRole(string domainId, string roleId, ApiAuditLogInfo auditLogInfo, TimeSpan? timeout = null)
    {
        // The audit information is passed to Delete as the request payload.
        var routeParameters = new Dictionary<string, string> { ["domainId"] = domainId, ["roleId"] = roleId };
        (await _sender.Delete(_config, "v1/domains/{domainId}/roles/{roleId}", auditLogInfo, routeParameters, headers: _headers, timeout: timeout)).EnsureSuccessful("Удаление роли");
        // The only shown path to a return value is after EnsureSuccessful, so this method yields
        // true and never false.
        return true;
    }

    /// <summary>
    /// Возвращает роль в рамках пространства.
    /// </summary>
    public async Task<ApiUserRole> GetRole(string domainId, string roleId, bool includeUsersCount, TimeSpan? timeout = null)
    {
        // The users-count flag is sent only when requested.
        var parameters = new List<(string, string)>();
        if (includeUsersCount)
            parameters.Add(("includeUsersCount", "true"));

        // Route values for the single-role lookup, keyed to match the template placeholders.
        var routeParameters = new Dictionary<string, string> { ["domainId"] = domainId, ["roleId"] = roleId };
        // The response is kept in a variable rather than unwrapped at once so its status code can
        // be checked first.
        var response = await _sender.Get<ApiUserRole>(_config, "v1/domains/{domainId}/roles/{roleId}", routeParameters, headers: _headers, queryParameters: parameters.ToArray(), timeout: timeout);
        // A 404 is treated as "role does not exist" and yields null before EnsureResponse runs;
        // every other status goes through EnsureResponse.
        if (response.StatusCode == HttpStatusCode.NotFound)
            return null;

        // Reached for any status other than 404.
        return response.EnsureResponse("Получение роли");
    }

    /// <summary>
    /// Возвращает пользователей роли.
    /// </summary>
    public async Task<ApiUserRoleAssignment[]> GetRoleMembers(string domainId, string roleId, TimeSpan? timeout = null)
    {
        // No query parameters; the role and domain identifiers in the route select the members.
        var routeParameters = new Dictionary<string, string> { ["domainId"] = domainId, ["roleId"] = roleId };
        return (await _sender.Get<ApiUserRoleAssignment[]>(_config, "v1/domains/{domainId}/roles/{roleId}/members", routeParameters, headers: _headers, timeout: timeout))
               .EnsureResponse("Получение пользователей роли");
    }

    /// <summary>
    /// Возвращает роли для пользователя.
    /// </summary>
    public async Task<ApiUserRoleInfo[]> GetUserRoles(string domainId, string userId, string[] productIds, bool includePermissions, TimeSpan? timeout = null)
    {
        // The includePermissions flag is added before the product filters here.
        var parameters = new List<(string, string)>();
        if (includePermissions)
            parameters.Add(("includePermissions", "true"));

        // A null productIds adds no filter.
        parameters.AddRange(ToParameterProductIds(productIds));

        // The user identifier goes in the route, so this covers one user in one domain.
        var routeParameters = new Dictionary<string, string> { ["domainId"] = domainId, ["userId"] = userId };
        return (await _sender.Get<ApiUserRoleInfo[]>(_config, "v1/domains/{domainId}/users/{userId}/roles", routeParameters, headers: _headers, queryParameters: parameters.ToArray(), timeout: timeout))
               .EnsureResponse("Получение ролей для пользователей");
    }

    /// <summary>
    /// Возвращает роли пользователей в рамках пространства.
    /// </summary>
    public async Task<ApiUsersRolesInfo[]> GetUsersRoles(string domainId, string[] userIds, string[] productIds, bool includePermissions, TimeSpan? timeout = null)
    {
        // Query parameters for a multi-user lookup within one domain.
        var parameters = new List<(string, string)>();
        if (includePermissions)
            parameters.Add(("includePermissions", "true"));

        // Each user id becomes its own "userId" query parameter; for example, ["u1","u2"] gives
        // userId=u1 and userId=u2, and an empty array sends none.
        parameters.AddRange(userIds.Select(userId => ("userId", userId)));

        // Product filters come after the user ids.
        parameters.AddRange(ToParameterProductIds(productIds));

        return (await _sender.Get<ApiUsersRolesInfo[]>(_config, "v1/domains/{domainId}/users/roles", new Dictionary<string, string> { ["domainId"] = domainId }, headers: _headers, queryParameters: parameters.ToArray(), timeout: timeout))
               .EnsureResponse("Получение ролей для пользователей");
    }
    
    /// <summary>
    /// Возвращает роли групп пользователей в рамках пространства
    /// </summary>
    public async Task<ApiUserRoleInfo[]> GetUsersGroupRoles(
        string domainId, 
        string[] userIds, 
        string[] productIds,
        TimeSpan? timeout = null)
    {
        // Unlike GetUsersRoles, no includePermissions parameter is sent here.
        var parameters = new List<(string, string)>();
        
        // Each user id becomes a repeated "userId" query parameter.
        parameters.AddRange(userIds.Select(userId => ("userId", userId)));

        // A null productIds adds no product filter.
        parameters.AddRange(ToParameterProductIds(productIds));

        // The group roles endpoint takes only the domain in its route.
        return (await _sender.Get<ApiUserRoleInfo[]>(
                    _config, 
                    "v1/domains/{domainId}/users/group/roles", 
                    new Dictionary<string, string> { ["domainId"] = domainId },
                    headers: _headers, 
                    queryParameters: parameters.ToArray(), 
                    timeout: timeout))
               .EnsureResponse("Получение ролей с разрешениями для пользователей");
    }

    /// <summary>
    /// Возвращает роли пользователей в глобальном контексте.
    /// </summary>
    public async Task<ApiUserRoles[]> GetUsersRoles(string[] userIds, TimeSpan? timeout = null)
    {
        // Each user id becomes a repeated "userId" parameter; no domain is involved.
        var parameters = userIds.Select(userId => ("userId", userId)).ToArray();

        // The route has no placeholders, so an empty dictionary is passed.
        return (await _sender.Get<ApiUserRoles[]>(_config, "v1/users/roles", new Dictionary<string, string>(), headers: _headers, queryParameters: parameters, timeout: timeout))
               .EnsureResponse("Получение ролей для пользователей");
    }

    /// <summary>
    /// Возвращает роли пользователей в глобальном контексте.
    /// </summary>
    public async Task<ApiUserRoles[]> GetModifiedUsersRoles(DateTime? modifiedFrom = null, int? take = null, int? skip = null, TimeSpan? timeout = null)
    {
        // Each paging or filter value is added only when supplied, so a call with all nulls sends
        // no query parameters.
        var parameters = new List<(string, string)>();
        // The "O" format writes the round-trip ISO 8601 form, with fractional seconds and,
        // depending on DateTime.Kind, a Z or an offset.
        if (modifiedFrom != null)
            parameters.Add(("modifiedFrom", modifiedFrom.Value.ToString("O")));
        // take and skip are written as plain integers; for example, take 100 and skip 200 give
        // take=100&skip=200.
        if (take != null)
            parameters.Add(("take", $"{take}"));
        if (skip != null)
            parameters.Add(("skip", $"{skip}"));

        // The modified-roles endpoint takes no route values, so an empty dictionary is passed.
        return (await _sender.Get<ApiUserRoles[]>(_config, "v1/users/roles/modified", new Dictionary<string, string>(), headers: _headers, queryParameters: parameters.ToArray(), timeout: timeout))
               .EnsureResponse("Получение обновленных пользователей");
    }

    /// <summary>
    /// Меняет роли у пользователей в рамках пространства.
    /// </summary>
    public async Task ChangeUserRoles(
        string domainId,
        string userId,
        string[] addedRoleIds,
        string[] removedRoleIds,
        ApiAuditLogInfo auditInfo,
        TimeSpan? timeout = null)
    {
        // Roles to add and roles to remove go together in one request body with the audit
        // information.
        var changeRolesRequest = new ApiChangeUserRolesRequest
            {
                AddedRoleIds = addedRoleIds,
                RemovedRoleIds = removedRoleIds,
                AuditLogInfo = auditInfo,
            };
        // The user identifier is placed in the route, so one call changes one user's roles in one
        // domain.
        var routeParameters = new Dictionary<string, string> { ["domainId"] = domainId, ["userId"] = userId };
        (await _sender.Post(_config, "v1/domains/{domainId}/users/{userId}/roles", changeRolesRequest, routeParameters, headers: _headers, timeout: timeout)).EnsureSuccessful("Изменение ролей пользователя");
    }

    /// <summary>
    /// Удаляет пользователя из всех ролей в рамках пространства.
    /// </summary>
    public async Task DeleteUser(string domainId, string userId, ApiAuditLogInfo auditInfo, TimeSpan? timeout = null)
    {
        // The audit information is sent as the DELETE payload, as in DeleteRole.
        var routeParameters = new Dictionary<string, string> { ["domainId"] = domainId, ["userId"] = userId };
        (await _sender.Delete(_config, "v1/domains/{domainId}/users/{userId}", auditInfo, routeParameters, headers: _headers, timeout: timeout)).EnsureSuccessful("Удаления пользователя из ролей");
    }

    /// <summary>
    /// Возвращает информацию о продукте.
    /// </summary>
    public async Task<ApiProduct?> GetProduct(string productId, TimeSpan? timeout = null)
    {
        // The product identifier is the only route value, and no query parameters are sent.
        var response = await _sender.Get<ApiProduct>(_config, "v1/products/{productId}", new Dictionary<string, string> { ["productId"] = productId }, headers: _headers, timeout: timeout);
        // Unlike the other getters, status is checked with EnsureSuccessful and the body is read
        // separately, so a successful response without a body gives null, matching the nullable
        // return type.
        response.EnsureSuccessful("Получение продукта");
        return response.Response;
    }

    /// <summary>
    /// Добавляет/обновляет информацию о продукте.
    /// </summary>
    public async Task<ApiProduct> ActualizeProduct(string productId, ApiProduct product, TimeSpan? timeout = null)
    {
        // A PUT to the product's own route both creates and updates, and the stored product is
        // returned.
        return (await _sender.Put<ApiProduct, ApiProduct>(_config, "v1/products/{productId}", product, new Dictionary<string, string> { ["productId"] = productId }, headers: _headers, timeout: timeout)).EnsureResponse("Добавление/обновление продукта");
    }

    /// <summary>
    /// Перенести пользовательские права в пространстве в ролевую модель
    /// </summary>
    public async Task<int> MigrateUserRoleAssignments(
        string domainId,
        TimeSpan? timeout = null)
    {
        // A POST with no body; the integer result comes back through EnsureResponse.
        return (await _sender.Post<int>(_config, "v1/domains/{domainId}/users/migrate", new Dictionary<string, string> { ["domainId"] = domainId }, headers: _headers, timeout: timeout)).EnsureResponse("Перенос пользовательских прав в ролевую модель");
    }
    
    /// <summary>
    /// Возвращает все роли для типа ресурса.
    /// </summary>
    public async Task<ApiResourceRoles> GetResourceRoles(
        ApiResourceType resourceType,
        bool includePermissions = false,
        TimeSpan? timeout = null)
    {
        // The resource type is written as the enum member name in the route.
        var response = await _sender.Get<ApiResourceRoles>(
            _config,
            "/v1/resources/{resourceType}/roles",
            new Dictionary<string, string> { ["resourceType"] = resourceType.ToString() },
            headers: _headers,
            queryParameters: [("includePermissions", includePermissions.ToString())],
            timeout: timeout);

        // Returns the unwrapped resource roles from EnsureResponse.
        return response.EnsureResponse("Получение ролей для типа ресурса");
    }

    /// <summary>
    /// Устанавливает роли для типа ресурса (переопределяет существующие роли).
    /// </summary>
    public async Task SetResourceRoles(
        ApiResourceType resourceType,
        ApiResourceRoles resourceRoles,
        TimeSpan? timeout = null)
    {
        (await _sender.Put(
            _config,
            "/v1/resources/{resourceType}/roles",
            resourceRoles,
            new Dictionary<string, string> { ["resourceType"] = resourceType.ToString() },
            headers: _headers,
            timeout: timeout)).EnsureSuccessful("Установка ролей для типа ресурса");
    }

    /// <summary>
    /// Возвращает разрешения конкретного пользователя для конкретного ресурса.
    /// </summary>
    public async Task<ApiUserResourcePermissions> GetUserResourcePermissions(
        string domainId,
        ApiResourceType resourceType,
        string resourceId,
        string userId,
        TimeSpan? timeout = null)
    {
        // Four route values identify domain, resource type, resource and user, and no query
        // parameters are sent.
        var response = await _sender.Get<ApiUserResourcePermissions>(
            _config,
            "/v1/domains/{domainId}/resources/{resourceType}/{resourceId}/users/{userId}/permissions",
            new Dictionary<string, string>
                {
                    ["domainId"] = domainId,
                    ["resourceType"] = resourceType.ToString(),
                    ["resourceId"] = resourceId,
                    ["userId"] = userId
                },
            headers: _headers,
            timeout: timeout);

        // Returns the unwrapped permissions from EnsureResponse.
        return response.EnsureResponse("Получение прав пользователя для ресурса");
    }

    /// <summary>
    /// Returns the single role one user has on one resource, using the same route values as
    /// GetUserResourcePermissions with a "role" suffix.
    /// </summary>
    public async Task<ApiUserResourceRole?> GetUserResourceRole(
        string domainId,
        ApiResourceType resourceType,
        string resourceId,
        string userId,
        TimeSpan? timeout = null)
    {
        // The sender is asked for a non-nullable ApiUserResourceRole, and EnsureResponse returns
        // it.
        var response = await _sender.Get<ApiUserResourceRole>(
            _config,
            "/v1/domains/{domainId}/resources/{resourceType}/{resourceId}/users/{userId}/role",
            new Dictionary<string, string>
                {
                    ["domainId"] = domainId,
                    ["resourceType"] = resourceType.ToString(),
                    ["resourceId"] = resourceId,
                    ["userId"] = userId
                },
            headers: _headers,
            timeout: timeout);

        return response.EnsureResponse("Получение роли пользователя для ресурса");
    }
    
    /// <summary>
    /// Fetches one user's roles across many resources of one type in a single request.
    /// </summary>
    public async Task<ApiUserResourcesRoles> GetUserResourcesRoles(
        string domainId,
        ApiResourceType resourceType,
        IEnumerable<string> resourceIds,
        string userId,
        TimeSpan? timeout = null)
    {
        // ToArray enumerates resourceIds once, so a lazy sequence is not re-run, and each id
        // becomes a repeated "resourceId" parameter; an empty sequence sends none.
        var parameters = resourceIds
                         .Select(resourceId => ("resourceId", resourceId))
                         .ToArray();

        // The resource ids travel as query parameters, while the domain, resource type and user go
        // in the route.
        var response = await _sender.Get<ApiUserResourcesRoles>(
            _config,
            "/v1/domains/{domainId}/resources/{resourceType}/users/{userId}/roles",
            new Dictionary<string, string>
                {
                    ["domainId"] = domainId,
                    ["resourceType"] = resourceType.ToString(),
                    ["userId"] = userId
                },
            headers: _headers,
            queryParameters: parameters,
            timeout: timeout);

        // Returns the unwrapped roles from EnsureResponse.
        return response.EnsureResponse("Получение ролей пользователя для ресурсов");
    }

    /// <summary>
    /// Возвращает все разрешения пользователей для конкретного ресурса.
    /// </summary>
    public async Task<ApiResourceUsers> GetResourceUsers(
        string domainId,
        ApiResourceType resourceType,
        string resourceId,
        TimeSpan? timeout = null)
    {
        // Three route values select the resource, and every user's access to it is returned.
        var response = await _sender.Get<ApiResourceUsers>(
            _config,
            "/v1/domains/{domainId}/resources/{resourceType}/{resourceId}/users",
            new Dictionary<string, string>
                {
                    ["domainId"] = domainId,
                    ["resourceType"] = resourceType.ToString(),
                    ["resourceId"] = resourceId
                },
            headers: _headers,
            timeout: timeout);

        // Returns the unwrapped users from EnsureResponse.
        return response.EnsureResponse("Получение прав доступа для ресурса");
    }

    /// <summary>
    /// Изменяет разрешения у пользователя для конкретного ресурса.
    /// </summary>
    public async Task ChangeResourceUsersAccess(
        string domainId,
        ApiResourceType resourceType,
        string resourceId,
        ApiChangeResourceAccessRequest request,
        TimeSpan? timeout = null)
    {
        (await _sender.Patch(
            _config,
            "/v1/domains/{domainId}/resources/{resourceType}/{resourceId}/users",
            request,
            new Dictionary<string, string>
                {
                    ["domainId"] = domainId,
                    ["resourceType"] = resourceType.ToString(),
                    ["resourceId"] = resourceId
                },
            headers: _headers,
            timeout: timeout)).EnsureSuccessful("Изменение прав доступа для ресурса");
    }

    /// <summary>
    /// Возвращает пользователей с их ролями в рамках пространства постранично.
    /// </summary>
    public async Task<ApiUsersRolesPage> GetCreatedUsersRoles(string domainId, string? pageToken, int take = 1000, TimeSpan? timeout = null)
    {
        // Builds paging parameters for walking a domain's users page by page.
        var parameters = new List<(string, string)>();
        // A null pageToken, used to request the first page, sends no token; later calls pass the
        // token returned in the previous page.
        if (pageToken != null)
            parameters.Add(("pageToken", pageToken));
        // take is always sent, 1000 unless the caller overrides it.
        parameters.Add(("take", take.ToString()));

        // The route carries only the domain.
        var response = await _sender.Get<ApiUsersRolesPage>(
            _config,
            "v1/domains/{domainId}/users/roles/created",
            new Dictionary<string, string> { ["domainId"] = domainId },
            headers: _headers,
            queryParameters: parameters.ToArray(),
            timeout: timeout);
        // Returns the page from EnsureResponse.
        return response.EnsureResponse("Получение пользователей с их ролями по домену");
    }

    /// <summary>
    /// Shared by most role and permission queries to turn a product filter into query tuples.
    /// </summary>
    private static IEnumerable<(string, string)> ToParameterProductIds(IEnumerable<string>? productIds)
    {
        // Yields one ("productId", id) tuple per entry, for example ["a","b"] gives productId=a
        // and productId=b, and a null input gives an empty sequence so callers can use AddRange
        // without a null check.
        return productIds?.Select(x => ("productId", x)) ?? [];
    }
}
