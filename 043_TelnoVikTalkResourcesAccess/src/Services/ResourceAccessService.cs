/*
 * Base access service that sends user role reads and writes to the user roles web service,
 * converting ResourceType to its API resource type on every call. Subclasses supply ResourceType
 * and the link access lookup, and GetResourceAccess combines that lookup with the fetched user
 * accesses. The Resource overload of ChangeResourceAccess forwards to the key-based one. Most
 * members are virtual so subclasses can wrap the remote calls with their own work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TelnoVik.Talk.Actors.Entities;
using Talk.Platform.Common.Actors;
using TelnoVik.Talk.Permissions.Abstractions;
using TelnoVik.Talk.Permissions.Abstractions.Entities;
using TelnoVik.Talk.Resources.Access.LinkAccess;
using TelnoVik.Talk.Resources.Entities;
using TelnoVik.Talk.UserRoles.WebService.Api.Resources;
using TelnoVik.Talk.UserRoles.WebService.Client;
using static TelnoVik.Talk.Resources.Extensions.ResourceTypeExtensions;

namespace TelnoVik.Talk.Resources.Access.Services;

public abstract class ResourceAccessService : IResourceAccessService
{
    protected ResourceAccessService(
        IUserRolesWebServiceClient userRolesWebServiceClient)
    {
        _userRolesWebServiceClient = userRolesWebServiceClient;
    }

    public abstract ResourceType ResourceType { get; }

    public virtual async Task ChangeResourceAccess(Resource resource, ResourceAccess request)
    {
        await ChangeResourceAccess(resource.DomainId, resource.Key, request);
    }

    public virtual Task ChangeResourceAccess(string domainId, string resourceKey, ResourceAccess request)
    {
        // Only user accesses are sent here; the link access in the request is ignored. A null
        // UserAccesses sends a null map, and a duplicate UserId makes ToDictionary throw.
        return _userRolesWebServiceClient.ChangeResourceUsersAccess(domainId, ResourceType.ToApiResourceType(), resourceKey, new ApiChangeResourceAccessRequest
            {
                ResourceUserRoles = request.UserAccesses?.ToDictionary(x => x.UserId, x => x.RoleId),
            });
    }

    public async Task<ResourceAccess> GetResourceAccess(string domainId, string resourceKey)
    {
        // The user and link lookups are awaited one after the other, not in parallel.
        var userAccesses = await GetResourceUserAccesses(domainId, resourceKey);
        var linkAccess = await GetResourceLinkAccess(domainId, resourceKey);
        return new ResourceAccess(userAccesses, linkAccess);
    }

    public async Task<ResourceUserAccesses> GetResourceUserAccesses(string domainId, string resourceKey)
    {
        var apiResourceUsers = await _userRolesWebServiceClient.GetResourceUsers(domainId, ResourceType.ToApiResourceType(), resourceKey);
        return new ResourceUserAccesses(apiResourceUsers.Users
                                                        .Select(x => new ResourceUserAccess(x.UserId, x.ResourceRole.RoleId)));
    }

    public virtual async Task<IReadOnlyCollection<string>> GetActorResourcePermissions(string domainId, string resourceKey, Actor actor, IPermissionDescriptionsCollection actorPermissions)
    {
        // Actors that are not users get an empty list without a remote call. actorPermissions is
        // not consulted in this base version.
        if (actor.Type != ActorType.User)
            return [];

        var resourcePermissions = await _userRolesWebServiceClient.GetUserResourcePermissions(domainId, ResourceType.ToApiResourceType(), resourceKey, actor.Id);
        return resourcePermissions.Permissions.Select(x => x.Id).ToArray();
    }

    public virtual async Task<string?> GetUserResourceRole(string domainId, Resource resource, string userId)
    {
        var role = await _userRolesWebServiceClient.GetUserResourceRole(domainId, ResourceType.ToApiResourceType(), resource.Key, userId);
        return role.RoleId;
    }

    public virtual async Task<UserResourcesRoles> GetUserResourcesRoles(string domainId, IReadOnlyCollection<Resource> resources, string userId)
    {
        var roles = await _userRolesWebServiceClient.GetUserResourcesRoles(domainId, ResourceType.ToApiResourceType(), resources.Select(r => r.Key), userId);
        // Each returned role is paired with the ResourceId reported by the service, which is
        // matched to the resource key.
        return new UserResourcesRoles(roles.Roles.Select(r => new ResourceKeyRolePair(r.ResourceId, r.RoleId)));
    }

    /// <summary>
    /// Applies accesses to the resource's current user ids: role "none" removes a user and any
    /// other role adds one. For example, users [a, b] with accesses b:none and c:editor give [a,
    /// c]. Except and Union also drop duplicate ids.
    /// </summary>
    protected static string[] GetUserIds(Resource resource, ResourceUserAccesses userAccesses)
    {
        var userIds = resource.UserIds;
        var removeUserIds = userAccesses.Where(a => a.RoleId == "none").Select(a => a.UserId);
        var addUserIds = userAccesses.Where(a => a.RoleId != "none").Select(a => a.UserId);
        return userIds
               .Except(removeUserIds)
               .Union(addUserIds)
               .ToArray();
    }

    /// <summary>
    /// Provides the link access half of GetResourceAccess for the concrete resource type.
    /// </summary>
    protected abstract Task<ResourceLinkAccess> GetResourceLinkAccess(string domainId, string resourceKey);

    private readonly IUserRolesWebServiceClient _userRolesWebServiceClient;
}
