/*
 * Decides whether actors hold product permissions by merging three sources: groups fixed by the
 * actor's kind, the domain's default role, and the roles assigned to a user. The merged values are
 * expanded into sub-permissions by UnpackEnabledPermissions, which drops unknown permissions and
 * those not enabled in the domain. Expanded sets are cached per actor key for three minutes for
 * service users, applications and registered users, and per actor type with no expiry for every
 * other kind. Default roles are cached separately per domain and role type.
 * InvalidatePermissionsCache clears entries from both keyed caches but leaves the per-type
 * dictionary untouched.
 */
using System.Collections.Concurrent;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Actors;
using TelnoVik.Talk.Actors.Entities;
using TelnoVik.Talk.Actors.Services;
using Talk.Platform.Common.Actors;
using TelnoVik.Talk.Common.Log;
using TelnoVik.Talk.DistributedCache;
using TelnoVik.Talk.DistributedCache.Abstractions;
using TelnoVik.Talk.Permissions.Abstractions.Entities;
using TelnoVik.Talk.Permissions.Abstractions;
using TelnoVik.Talk.Permissions.Model;
using TelnoVik.Talk.Permissions.Utils;
using TelnoVik.Talk.Platform.UserDomains.Applications;
using TelnoVik.Talk.Platform.UserDomains.Applications.Domain;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Platform.UserDomains.Services;
using TelnoVik.Talk.Resources.Access.Services;
using TelnoVik.Talk.Resources;
using TelnoVik.Talk.Resources.Services;
using TelnoVik.Talk.UserRoles.WebService.Client;

namespace TelnoVik.Talk.Permissions.Services;

/// <summary>
/// Implements IActorPermissionsService; the only mutable state is the per-type dictionary and the
/// two injected caches, all shared by every call on the instance.
/// </summary>
public class ActorPermissionsService : IActorPermissionsService
{
    /// <summary>
    /// The two caches are resolved by key, so each holds one kind of value: expanded per-actor
    /// permission collections, and domain default roles.
    /// </summary>
    public ActorPermissionsService(
        IUserRolesService userRolesService,
        ILogger<ActorPermissionsService> logger,
        IUserDomainsService userDomainsService,
        IActorsService actorsService,
        IResourceServiceProvider resourceServiceProvider,
        [FromKeyedServices("ActorPermissionsServiceActor")] ITalkInMemoryCache dynamicActorsPermissionsCache,
        [FromKeyedServices("ActorPermissionsServiceRole")] ITalkInMemoryCache dynamicDefaultRolesCache,
        IPermissionsService permissionsService)
    {
        _userRolesService = userRolesService;
        _userDomainsService = userDomainsService;
        _actorsService = actorsService;
        _resourceServiceProvider = resourceServiceProvider;
        _logger = logger;
        _dynamicActorsPermissionsCache = dynamicActorsPermissionsCache;
        _dynamicDefaultRolesCache = dynamicDefaultRolesCache;
        _permissionsService = permissionsService;
    }

    /// <summary>
    /// Grants or denies a set of permission ids for one actor, optionally widened by permissions
    /// the actor holds on a single resource.
    /// </summary>
    public async Task<bool> HasActorPermissions(
        IActorRef actorRef,
        string productId,
        string[] requiredPermissionIds,
        ResourceType resourceType = 0,
        string? resourceKey = null)
    {
        // An empty requirement list passes trivially, and System actors pass without being loaded
        // at all.
        if (requiredPermissionIds.Length == 0 || actorRef.Type == ActorType.System)
            return true;

        // Turns the reference into a full Actor, which the later checks need for its domain,
        // entity and Disabled flag.
        var actor = await _actorsService.EnsureActor(actorRef);
        return await HasActorPermissionsInternal(
            actor,
            productId,
            requiredPermissionIds,
            resourceType,
            resourceKey);
    }

    /// <summary>
    /// Checks a single permission without any resource context.
    /// </summary>
    public async Task<bool> HasActorPermissions(
        IActorRef actor,
        PermissionDescription permission)
    {
        // Goes through the overload above, so System actors also pass here.
        return await HasActorPermissions(actor, permission.ProductId, new[] { permission.PermissionId });
    }

    /// <summary>
    /// Returns true as soon as any one of the actors holds the permission, trying the cheaper
    /// sources first: static groups of registered users, then default roles, then cached expanded
    /// sets, and only then a role query for the rest.
    /// </summary>
    public async Task<bool> HasActorWithPermission(
        UserDomain domain,
        List<IActorRef> actorRefs,
        PermissionDescription permissionDescription)
    {
        var actors = await _actorsService.EnsureActors(domain, actorRefs);

        // Only registered users have a static check; the cast relies on the Type filter matching
        // the entity class returned by EnsureActors.
        foreach (var actor in actors.Where(a => a.Type == ActorType.RegisteredUser))
        {
            if (await HasRegisteredUserActorStaticPermissions((RegisteredUserActor)actor, permissionDescription.ProductId, [permissionDescription.PermissionId]))
                return true;
        }

        var defaultRolePermissions = new List<PermissionValue>();

        // Only the first service user and the first registered user are used for default roles;
        // both map to a role type per domain, so later actors of the same type would yield the
        // same role.
        var serviceUserActor = actors.FirstOrDefault(x => x.Type == ActorType.ServiceUser);
        var userActor = actors.FirstOrDefault(x => x.Type == ActorType.RegisteredUser);

        if (serviceUserActor != null)
        {
            var userDefaultRoleValues = await GetDefaultRolePermissions(domain, serviceUserActor);
            defaultRolePermissions.AddRange(userDefaultRoleValues);
        }

        if (userActor != null)
        {
            var applicationDefaultRoleValues = await GetDefaultRolePermissions(domain, userActor);
            defaultRolePermissions.AddRange(applicationDefaultRoleValues);
        }

        // Compares against the role's raw values as listed, so a permission reachable only as a
        // sub-permission of a default-role entry does not match here.
        if (defaultRolePermissions.Any(x => x.PermissionRef.ProductId == permissionDescription.ProductId && x.PermissionRef.PermissionId == permissionDescription.PermissionId))
            return true;

        // An actor with a cached set that lacks the permission is treated as settled and is kept
        // out of the role query below.
        var actorsInCache = new List<Actor>();

        foreach (var actor in actors)
        {
            var cacheKey = ToDynamicActorsPermissionsCacheKey(actor);
            var maybeCachedPermissions = await _dynamicActorsPermissionsCache.TryGet<IPermissionDescriptionsCollection>(cacheKey);
            if (maybeCachedPermissions.HasValue)
            {
                var actorPermissions = maybeCachedPermissions.Value!;
                if (actorPermissions.Any(x => x.ProductId == permissionDescription.ProductId && x.PermissionId == permissionDescription.PermissionId))
                    return true;

                actorsInCache.Add(actor);
            }
        }

        // Anonymous actors have no assigned roles, so they are dropped together with the actors
        // already answered from cache.
        var actorIdsToProcess = actors.Except(actorsInCache).Where(x => !x.IsAnonymous).Select(x => x.Id).ToArray();

        // Fetches group roles directly with caching disabled; the results are not written to the
        // actor cache.
        var roles = await _userRolesService.GetUsersGroupRoles(domain, actorIdsToProcess, useCache: false);
        // Roles whose Permissions is null contribute nothing; the final match looks at the listed
        // values only and does not expand sub-permissions.
        var permissions = roles.SelectMany(
                                   x => x.Permissions?.ToList() ?? [])
                               .Distinct();

        return permissions.Any(x => x.ProductId == permissionDescription.ProductId &&
                                    x.PermissionId == permissionDescription.PermissionId);
    }

    /// <summary>
    /// Returns the registered users among the actors that lack the permission, each Id at most
    /// once; actors of any other type are never part of the result.
    /// </summary>
    public async Task<IActorRef[]> GetActorsWithoutPermission(
        UserDomain domain,
        IReadOnlyCollection<IActorRef> actors,
        PermissionDescription permissionDescription)
    {
        // Registered users that pass the static group check are removed here, so they are never
        // looked up in the cache or in user roles.
        var actorsWithoutStaticPermission = await GetUserActorsWithoutStaticPermission(actors, permissionDescription);
        // Nobody left to check, so the method returns before touching either cache.
        if (actorsWithoutStaticPermission.Count == 0)
            return [];


        // Keyed by actor Id; Add would throw on a repeated Id, which cannot happen because the
        // list was deduplicated by Id.
        var actorsPermissions = new Dictionary<string, IPermissionDescriptionsCollection>();
        var actorsNotInCache = new List<IActorRef>();
        foreach (var actor in actorsWithoutStaticPermission)
        {
            var actorKey = ToDynamicActorsPermissionsCacheKey(actor);

            var maybeCachedPermissions = await _dynamicActorsPermissionsCache.TryGet<IPermissionDescriptionsCollection>(actorKey);
            if (!maybeCachedPermissions.HasValue)
                actorsNotInCache.Add(actor);
            else
                actorsPermissions.Add(actor.Id, maybeCachedPermissions.Value!);
        }

        var actorsNotInCacheIds = actorsNotInCache.Where(x => x.Type == ActorType.RegisteredUser).Select(x => x.Id).ToArray();
        // Roles for every uncached user are fetched in one batched call instead of one call per
        // user; with nothing uncached the call is skipped.
        var usersRolesWithPermissionsMap = actorsNotInCacheIds.Any()
                                               ? (await _userRolesService.GetRolesWithPermissionsByUserIds(domain, actorsNotInCacheIds, includeClientInvisible: true))
                                               .ToDictionary(x => x.UserId, x => x.Roles)
                                               : new Dictionary<string, UserRoleDescription[]>();

        var result = new List<IActorRef>();
        foreach (var actor in actorsWithoutStaticPermission)
        {
            // userRoles stays null for an Id missing from the batch response, and
            // GetUserPermissions then fetches that user's roles on its own.
            usersRolesWithPermissionsMap.TryGetValue(actor.Id, out var userRoles);
            // A cache miss goes through GetActorPermissionsInternal, which also stores the
            // computed set. The cast requires the passed references to be Actor instances.
            var actorPermissions = actorsPermissions.TryGetValue(actor.Id, out var cachedPermissions)
                                       ? cachedPermissions
                                       : await GetActorPermissionsInternal((Actor)actor, userRoles);
            // The lookup is made in the expanded set, so a permission granted only as a
            // sub-permission also counts as held.
            if (!actorPermissions.TryGetValue(new PermissionRef(permissionDescription.ProductId, permissionDescription.PermissionId), out _))
                result.Add(actor);
        }

        return result.ToArray();
    }

    /// <summary>
    /// Filters to registered users failing the static check; the cast requires each such reference
    /// to be a RegisteredUserActor instance.
    /// </summary>
    private async Task<List<IActorRef>> GetUserActorsWithoutStaticPermission(
        IReadOnlyCollection<IActorRef> actors,
        PermissionDescription permissionDescription)
    {
        var actorsWithoutPermissions = new List<IActorRef>();
        foreach (var actorRef in actors.Where(x => x.Type == ActorType.RegisteredUser))
        {
            if (await HasRegisteredUserActorStaticPermissions((RegisteredUserActor)actorRef, permissionDescription.ProductId, [permissionDescription.PermissionId]))
                continue;

            actorsWithoutPermissions.Add(actorRef);
        }

        // Deduplication happens after the static checks, so a repeated actor is checked more than
        // once but returned only once.
        actorsWithoutPermissions = actorsWithoutPermissions.DistinctBy(x => x.Id).ToList();
        return actorsWithoutPermissions;
    }

    /// <summary>
    /// Requires every id to be found either in the actor's expanded permissions for productId or
    /// among the resource permissions, which are plain ids matched without a product.
    /// </summary>
    private async Task<bool> HasActorPermissionsInternal(
        Actor actor,
        string productId,
        IReadOnlyCollection<string> requiredPermissionIds,
        ResourceType resourceType,
        string? resourceKey)
    {
        // Only emits a warning for ids that resolve to permission groups; it does not change the
        // outcome.
        LogGroupPermissions(productId, requiredPermissionIds);

        // A registered user whose static group already covers every requirement skips the cache
        // and the resource lookup.
        if (actor is RegisteredUserActor registeredUserActor &&
            await HasRegisteredUserActorStaticPermissions(registeredUserActor, productId, requiredPermissionIds))
            return true;

        var actorPermissions = await GetActorPermissions(actor);

        var resourcePermissions = new List<string>();
        // Resource permissions are consulted only when both a resource type and a key are given,
        // and only for registered, service and kiosk users.
        if (resourceType != ResourceType.None && resourceKey != null)
        {
            LogContextScope.Create(("resourceType", resourceType), ("resourceKey", resourceKey));

            if (actor.Type is ActorType.RegisteredUser or ActorType.ServiceUser or ActorType.KioskUser)
            {
                // Passes the already computed actor permissions on, so the resource service can
                // base its answer on them.
                var permissions = await GetActorResourcePermissions(actor, resourceType, resourceKey, actorPermissions);
                resourcePermissions.AddRange(permissions);
            }
        }

        var isAssignedAllRequirements = true;

        // Example: required ["a","b"], the actor holds productId/a, and the resource yields "b",
        // so the result is true; if "b" came from neither source it would be false. The loop does
        // not stop at the first miss, but the result is the same.
        foreach (var requiredPermissionId in requiredPermissionIds)
        {
            if (!actorPermissions.TryGetValue(new PermissionRef(productId, requiredPermissionId), out _) &&
                !resourcePermissions.Contains(requiredPermissionId))
                isAssignedAllRequirements = false;
        }

        return isAssignedAllRequirements;
    }

    private void LogGroupPermissions(string productId, IEnumerable<string> permissionIds)
    {
        foreach (var requiredPermissionId in permissionIds)
            if (PermissionDescriptionMap.TryGet(productId, requiredPermissionId, out var permissionDescription) &&
                permissionDescription is PermissionGroupDescription)
                _logger.LogWarning("Для группы разрешений не сработает проверка прав. Разрешение: {ProductId} {PermissionId}", productId, requiredPermissionId);
    }

    /// <summary>
    /// Picks the IResourceAccessService registered for the resource type and asks it for the
    /// actor's ids on the given resource key.
    /// </summary>
    private async Task<IReadOnlyCollection<string>> GetActorResourcePermissions(
        Actor actor,
        ResourceType resourceType,
        string resourceKey,
        IPermissionDescriptionsCollection actorPermissions)
        => await _resourceServiceProvider
                 .GetResourceService<IResourceAccessService>(resourceType)
                 .GetActorResourcePermissions(actor.DomainId, resourceKey, actor, actorPermissions);

    /// <summary>
    /// Checks only the permissions from the actor's kind group, expanded, without roles or default
    /// roles.
    /// </summary>
    private async Task<bool> HasRegisteredUserActorStaticPermissions(RegisteredUserActor actor, string productId, IReadOnlyCollection<string> requiredPermissionIds)
    {
        // Any constructor-visible requirement forces false, so callers always fall through to the
        // full dynamic check for those permissions.
        if (requiredPermissionIds.Any(requiredPermissionId => PermissionDescriptionMap.IsConstructorVisible(productId, requiredPermissionId)))
            return false;

        var values = GetActorPermissionGroupsAsValues(actor);
        // The `is var` pattern always matches; it just names the unpacked set for the All check.
        // Every call expands the group anew through the permissions service.
        return (await UnpackEnabledPermissions(values, actor.Domain)) is var result
               && requiredPermissionIds.All(requiredPermissionId => result.TryGetValue(new PermissionRef(productId, requiredPermissionId), out _));
    }

    /// <summary>
    /// Public entry point that computes or reads the cached set with no role descriptions supplied
    /// in advance.
    /// </summary>
    public async Task<IPermissionDescriptionsCollection> GetActorPermissions(Actor actor)
    {
        var permissions = await GetActorPermissionsInternal(actor, null);
        return permissions;
    }

    /// <summary>
    /// Chooses the cache by actor type. externalUserRoleDescriptions is used only when the dynamic
    /// cache misses; a cached set is returned unchanged regardless of what was passed.
    /// </summary>
    private async Task<IPermissionDescriptionsCollection> GetActorPermissionsInternal(
        Actor actor,
        UserRoleDescription[]? externalUserRoleDescriptions)
    {
        IPermissionDescriptionsCollection allPermissionDescriptions;
        if (actor.Type is ActorType.ServiceUser or ActorType.Application or ActorType.RegisteredUser)
        {
            var cacheKey = ToDynamicActorsPermissionsCacheKey(actor);
            // Entries carry the "actor" tag, which lets domain invalidation drop them all with one
            // RemoveByTag.
            allPermissionDescriptions = await _dynamicActorsPermissionsCache.GetOrCreate(
                cacheKey,
                async _ => await GetActorPermissionDescriptions(actor, externalUserRoleDescriptions),
                _cacheTtl,
                DynamicActorsPermissionsTag);
        }
        else
        {
            // The entry is keyed by type alone, so the set computed for the first actor of that
            // type to miss is reused for later actors of that type from any domain. Concurrent
            // misses may each compute it, and the last write wins.
            if (!_staticActorsPermissionsCache.TryGetValue(actor.Type, out allPermissionDescriptions))
            {
                allPermissionDescriptions = await GetActorPermissionDescriptions(actor, null);
                _staticActorsPermissionsCache[actor.Type] = allPermissionDescriptions;
            }
        }

        // Guards against a cache or factory that yields null.
        return allPermissionDescriptions ?? throw new InvalidOperationException("Разрешения актора не вычислены");
    }

    /// <summary>
    /// Applications and registered users get a key of their own; other types share one key per
    /// domain and type, so all service users of a domain share one cached set.
    /// </summary>
    private static string ToDynamicActorsPermissionsCacheKey(IActorRef actorRef)
        => actorRef.Type is ActorType.Application or ActorType.RegisteredUser
               ? actorRef.GetGlobalId()
               : $"{actorRef.DomainId}:{actorRef.Type}";

    /// <summary>
    /// A null userIds clears the whole domain's default roles and all tagged actor entries; an
    /// empty array removes nothing.
    /// </summary>
    public async Task InvalidatePermissionsCache(string domainId, string[]? userIds)
    {
        await (userIds is null
                   ? InvalidatePermissionCacheForDomain(domainId)
                   : InvalidatePermissionsCacheForUserIds(domainId, userIds));
    }

    private async Task InvalidatePermissionsCacheForUserIds(string domainId, params string[] userIds)
    {
        // Keys are built as registered-user references, so only registered-user entries are
        // removed; application and service-user entries stay until they expire.
        var actorCacheKeys = userIds.Select(uid => ToDynamicActorsPermissionsCacheKey(new ActorRef(domainId, ActorType.RegisteredUser, uid))).ToArray();
        foreach (var actorCacheKey in actorCacheKeys)
        {
            await _dynamicActorsPermissionsCache.Remove(actorCacheKey);
        }
    }

    /// <summary>
    /// Removes each default-role key built by ToDefaultRoleKey, a key equal to the bare domain id,
    /// and every tagged actor entry.
    /// </summary>
    private async Task InvalidatePermissionCacheForDomain(string domainId)
    {
        foreach (var defaultRoleType in DefaultRoles.AllDefaultTypes)
        {
            var cacheKey = ToDefaultRoleKey(domainId, defaultRoleType);
            await _dynamicDefaultRolesCache.Remove(cacheKey);
        }

        await _dynamicDefaultRolesCache.Remove(domainId);
        // The tag carries no domain, so this clears cached actor permissions of every domain, not
        // only domainId.
        await _dynamicActorsPermissionsCache.RemoveByTag(DynamicActorsPermissionsTag.First());
    }

    /// <summary>
    /// Non-application actors get false without any permission lookup.
    /// </summary>
    public async Task<bool> IsActorApplicationAndHasPermission(Actor actor, PermissionDescription permission)
    {
        return actor.Type == ActorType.Application && await HasActorPermissions(actor, permission);
    }

    private async Task<IPermissionDescriptionsCollection> GetActorPermissionDescriptions(
        Actor actor,
        UserRoleDescription[]? externalUserRoleDescriptions)
    {
        // Sources are concatenated before a single unpack, so a disabled value from any source can
        // block sub-permissions reached from another.
        var actorPermissionGroups = GetActorPermissionGroupsAsValues(actor);
        var actorDefaultPermissions = await GetDefaultRolePermissions(actor.Domain, actor);
        var additionalUserRolePermissions = await GetUserPermissions(externalUserRoleDescriptions, actor);
        var permissions = actorPermissionGroups.Concat(actorDefaultPermissions).Concat(additionalUserRolePermissions);
        var actorPermissions = await UnpackEnabledPermissions(permissions, actor.Domain);
        return actorPermissions;
    }

    private async Task<IReadOnlyCollection<PermissionValue>> GetUserPermissions(
        UserRoleDescription[]? externalUserRoleDescriptions,
        Actor actor)
    {
        // Only registered users have roles; every other kind gets an empty list.
        if (actor is not RegisteredUserActor userActor)
            return [];

        var permissions = new List<PermissionValue>();
        // Kiosk users also get the predefined kiosk role's permissions, added before the role
        // fetch so they survive its failure.
        if (userActor.Entity.IsKioskUser())
            permissions.AddRange((PredefinedUserRoles.Kiosk as UserRoleDescription).Permissions);

        try
        {
            // A failing role fetch is logged and swallowed, leaving the kind group, the default
            // role and any kiosk permissions in effect.
            permissions.AddRange(await GetUserPermissions(userActor, externalUserRoleDescriptions));
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "Ошибка получения прав пользователя, используются права по умолчанию");
        }

        return permissions;
    }

    private async Task<PermissionValue[]> GetDefaultRolePermissions(UserDomain domain, IActorRef actor)
    {
        // Registered users take the domain's User default role and service users the AnonymousUser
        // one; other types have no default role.
        var defaultUserRoleType = actor.Type switch
                                  {
                                      ActorType.RegisteredUser => DefaultUserRoleType.User,
                                      ActorType.ServiceUser => DefaultUserRoleType.AnonymousUser,
                                      _ => (DefaultUserRoleType?)null
                                  };
        if (!defaultUserRoleType.HasValue)
            return [];

        return await GetDefaultRolePermissions(domain, defaultUserRoleType.Value);
    }

    /// <summary>
    /// Reads the domain's default role through the default-role cache; any exception, including one
    /// from the cache, falls back to the built-in role of the same type.
    /// </summary>
    private async Task<PermissionValue[]> GetDefaultRolePermissions(
        UserDomain domain,
        DefaultUserRoleType defaultUserRoleType)
    {
        try
        {
            // The User role expires after 30 minutes; every other default role type expires after
            // one hour.
            var ttl = GetDefaultRoleTtl(defaultUserRoleType);
            var cacheKey = ToDefaultRoleKey(domain.Id, defaultUserRoleType);

            var defaultRole = await _dynamicDefaultRolesCache.GetOrCreate(
                cacheKey,
                async _ => await _userRolesService.GetDomainDefaultRole(domain, defaultUserRoleType),
                ttl);
            return defaultRole.Permissions;
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "Ошибка получения прав пользователя по умолчанию c типом {defaultUserRoleType}, используются стандартные права", defaultUserRoleType);
            return DefaultRoles.GetRoleByType(defaultUserRoleType).Permissions;
        }
    }

    private TimeSpan GetDefaultRoleTtl(DefaultUserRoleType defaultUserRoleType)
    {
        return defaultUserRoleType == DefaultUserRoleType.User
                   ? _defaultUserRoleCacheTtl
                   : _otherDefaultRolesCacheTtl;
    }

    /// <summary>
    /// Role descriptions supplied by the caller replace the per-user fetch.
    /// </summary>
    private async Task<IReadOnlyCollection<PermissionValue>> GetUserPermissions(
        RegisteredUserActor userActor,
        UserRoleDescription[]? externalUserRoleDescriptions)
    {
        var userRoleDescriptions = externalUserRoleDescriptions ?? await _userRolesService.GetRolesWithPermissionsByUserId(userActor.Domain, userActor.Entity.Id, includeClientInvisible: true);

        if (userRoleDescriptions.Length == 0)
            return [];

        var permissions = new List<PermissionValue>();
        permissions.AddRange(userRoleDescriptions.SelectMany(x => x.Permissions));
        // An Admin role counts as root only in the root domain; the domain lookup runs only when
        // an Admin role is present.
        if (userRoleDescriptions.Any(x => x.RoleId == PredefinedUserRoles.Admin.RoleId) &&
            await _userDomainsService.IsRootDomainId(userActor.Entity.DomainId))
        {
            permissions.AddRange((PredefinedUserRoles.RootAdmin as UserRoleDescription).Permissions);
        }

        return permissions;
    }

    /// <summary>
    /// Disabled actors are reduced to the anonymous-actor group whatever their kind; otherwise Calc
    /// selects one of the supplied functions by the actor's kind, applications going through
    /// ToApplicationPermissionGroups.
    /// </summary>
    private static PermissionValue[] GetActorPermissionGroupsAsValues(Actor actor)
    {
        var permissionGroups = actor.Disabled
                                   ? [PermissionGroup.AnonymousActor]
                                   : actor.Calc<PermissionGroupDescription[]>(
                                       () => [PermissionGroup.AnonymousActor],
                                       _ => [PermissionGroup.AnonymousUserActor],
                                       _ => [PermissionGroup.RegisteredUserActor],
                                       ToApplicationPermissionGroups,
                                       _ => [PermissionGroup.InternalClientActor],
                                       () => []);
        return permissionGroups.Select(group => new PermissionValue(group)).ToArray();
    }

    /// <summary>
    /// Turns each application scope allowed in the actor's domain into a read group, plus a write
    /// group when the scope has Full restriction; a scope missing from a switch throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private static PermissionGroupDescription[] ToApplicationPermissionGroups(ApplicationActor actor)
    {
        var result = new List<PermissionGroupDescription>();
        // Example: scopes {Rooms: Full, Calendar: not Full} yield [RoomsRead, RoomsWrite,
        // CalendarRead], in the scope dictionary's enumeration order.
        foreach (var scope in actor.Entity.Scopes.Where(scope => scope.Key.IsAllowed(actor.Domain)))
        {
            var baseGroup = scope.Key switch
                            {
                                ScopeType.Profiles => PermissionGroup.ApplicationProfilesRead,
                                ScopeType.Calendar => PermissionGroup.ApplicationCalendarRead,
                                ScopeType.CalendarControl => PermissionGroup.ApplicationCalendarControlRead,
                                ScopeType.Rooms => PermissionGroup.ApplicationRoomsRead,
                                ScopeType.Reporting => PermissionGroup.ApplicationReportingRead,
                                ScopeType.Kiosk => PermissionGroup.ApplicationKioskRead,
                                ScopeType.Recording => PermissionGroup.ApplicationRecordingRead,
                                ScopeType.Routing => PermissionGroup.ApplicationRoutingRead,
                                ScopeType.OnlineStats => PermissionGroup.ApplicationOnlineStatsRead,
                                ScopeType.Applications => PermissionGroup.ApplicationApplicationsRead,
                                ScopeType.Roles => PermissionGroup.ApplicationRolesRead,
                                ScopeType.CorpTelephony => PermissionGroup.ApplicationCorpTelephony,
                                ScopeType.SpectatorRegistration => PermissionGroup.ApplicationSpectatorRegistrationRead,
                                ScopeType.StreamEvents => PermissionGroup.ApplicationStreamEventsRead,
                                ScopeType.Federations => PermissionGroup.ApplicationFederationsRead,
                                ScopeType.DomainRedirect => PermissionGroup.ApplicationDomainRedirectRead,
                                ScopeType.DeepFakeDetection => PermissionGroup.DeepFakeDetectionRead,
                                ScopeType.Survey => PermissionGroup.ApplicationSurveyRead,
                                ScopeType.Webhooks => PermissionGroup.ApplicationWebhooksRead,
                                ScopeType.MessengerStats => PermissionGroup.ApplicationMessengerStatsRead,
                                ScopeType.MessengerLicense => PermissionGroup.ApplicationMessengerLicenseRead,
                                ScopeType.ActiveRecording => PermissionGroup.ApplicationActiveRecordingRead,
                                _ => throw new ArgumentOutOfRangeException("scope.Key")
                            };
            result.Add(baseGroup);

            if (scope.Value == ScopeRestrictionType.Full)
            {
                var fullGroup = scope.Key switch
                                {
                                    ScopeType.Profiles => PermissionGroup.ApplicationProfilesWrite,
                                    ScopeType.Calendar => PermissionGroup.ApplicationCalendarWrite,
                                    ScopeType.CalendarControl => PermissionGroup.ApplicationCalendarControlWrite,
                                    ScopeType.Rooms => PermissionGroup.ApplicationRoomsWrite,
                                    ScopeType.Reporting => PermissionGroup.ApplicationReportingWrite,
                                    ScopeType.Kiosk => PermissionGroup.ApplicationKioskWrite,
                                    ScopeType.Recording => PermissionGroup.ApplicationRecordingWrite,
                                    ScopeType.Routing => PermissionGroup.ApplicationRoutingWrite,
                                    ScopeType.OnlineStats => PermissionGroup.ApplicationOnlineStatsWrite,
                                    ScopeType.Applications => PermissionGroup.ApplicationApplicationsWrite,
                                    ScopeType.Roles => PermissionGroup.ApplicationRolesWrite,
                                    ScopeType.CorpTelephony => PermissionGroup.ApplicationCorpTelephony,
                                    ScopeType.SpectatorRegistration => PermissionGroup.ApplicationSpectatorRegistrationWrite,
                                    ScopeType.StreamEvents => PermissionGroup.ApplicationStreamEventsWrite,
                                    ScopeType.Federations => PermissionGroup.ApplicationFederationsWrite,
                                    ScopeType.DomainRedirect => PermissionGroup.ApplicationDomainRedirectWrite,
                                    ScopeType.DeepFakeDetection => PermissionGroup.DeepFakeDetectionWrite,
                                    ScopeType.Survey => PermissionGroup.ApplicationSurveyWrite,
                                    ScopeType.Webhooks => PermissionGroup.ApplicationWebhooksWrite,
                                    ScopeType.MessengerLicense => PermissionGroup.ApplicationMessengerLicenseWrite,
                                    ScopeType.ActiveRecording => PermissionGroup.ApplicationActiveRecordingControl,
                                    _ => throw new ArgumentOutOfRangeException("scope.Key")
                                };
                result.Add(fullGroup);
            }
        }

        return result.ToArray();
    }

    /// <summary>
    /// Expands permission values breadth-first; each sub-permission inherits its parent's product
    /// id.
    /// </summary>
    private async Task<IPermissionDescriptionsCollection> UnpackEnabledPermissions(
        IEnumerable<PermissionValue> permissions,
        UserDomain domain)
    {
        var result = new PermissionDescriptionsDictionary();
        var (permissionsToProcess, disabledPermissions) = SplitPermissions(permissions);

        // A permission is stored in the result before its children are queued, and a child already
        // in the result is skipped, so a cycle such as A→B→A ends.
        while (permissionsToProcess.Count != 0)
        {
            var permissionRef = permissionsToProcess.Dequeue();

            var permission = await _permissionsService.TryGet(domain, permissionRef);
            // An unknown reference is logged and skipped, and so are its sub-permissions.
            if (permission is null)
            {
                _logger.LogWarning("Неизвестное разрешение {permissionRef}", permissionRef);
                continue;
            }

            // A permission not enabled in the domain is left out and its children are not expanded
            // either.
            if (!permission.IsEnabledInDomain(domain))
                continue;

            result[permissionRef] = permission;
            foreach (var subPermissionId in permission.SubPermissionIds)
            {
                var subPermissionRef = new PermissionRef(permissionRef.ProductId, subPermissionId);
                // Disabled values block only sub-permissions. Example: enabled [A], disabled [C],
                // A has subs [B,C] gives {A,B}. A reference listed directly as enabled is kept
                // even if it is also disabled.
                if (result.ContainsKey(subPermissionRef) || disabledPermissions.Contains(subPermissionRef))
                    continue;
                permissionsToProcess.Enqueue(subPermissionRef);
            }
        }

        return result;
    }

    /// <summary>
    /// Separates values by their Disabled flag; the order of the enabled values becomes the initial
    /// queue order.
    /// </summary>
    private static (Queue<PermissionRef> permissionsQueue, HashSet<PermissionRef> disabledPermissions) SplitPermissions(
        IEnumerable<PermissionValue> permissions)
    {
        var permissionsQueue = new Queue<PermissionRef>();
        var disabledPermissions = new HashSet<PermissionRef>();
        foreach (var permissionValue in permissions)
        {
            if (permissionValue.Disabled)
                disabledPermissions.Add(permissionValue.PermissionRef);
            else
                permissionsQueue.Enqueue(permissionValue.PermissionRef);
        }

        return (permissionsQueue, disabledPermissions);
    }

    /// <summary>
    /// Produces "domainId:type"; domain invalidation builds its keys through the same method, so
    /// both sides match.
    /// </summary>
    private string ToDefaultRoleKey(string domainId, DefaultUserRoleType defaultUserRoleType)
        => $"{domainId}:{defaultUserRoleType}";

    private readonly IUserRolesService _userRolesService;
    private readonly IUserDomainsService _userDomainsService;
    private readonly IActorsService _actorsService;
    private readonly IResourceServiceProvider _resourceServiceProvider;
    private readonly ILogger<ActorPermissionsService> _logger;
    /// <summary>
    /// Holds expanded sets under ToDynamicActorsPermissionsCacheKey keys.
    /// </summary>
    private readonly ITalkInMemoryCache _dynamicActorsPermissionsCache;
    /// <summary>
    /// Holds default roles under ToDefaultRoleKey keys.
    /// </summary>
    private readonly ITalkInMemoryCache _dynamicDefaultRolesCache;
    private readonly IPermissionsService _permissionsService;

    /// <summary>
    /// Per-type sets for actor kinds outside the dynamic cache; they never expire and no method of
    /// this class removes them.
    /// </summary>
    private readonly ConcurrentDictionary<ActorType, IPermissionDescriptionsCollection> _staticActorsPermissionsCache = new();
    /// <summary>
    /// Expiry of each dynamic actor entry, so role changes show up within three minutes even
    /// without invalidation.
    /// </summary>
    private readonly TimeSpan _cacheTtl = TimeSpan.FromMinutes(3);
    private readonly TimeSpan _defaultUserRoleCacheTtl = TimeSpan.FromMinutes(30);
    private readonly TimeSpan _otherDefaultRolesCacheTtl = TimeSpan.FromHours(1);
    /// <summary>
    /// The single tag on every dynamic actor entry; invalidation relies on its first element.
    /// </summary>
    private static readonly string[] DynamicActorsPermissionsTag = ["actor"];
}
