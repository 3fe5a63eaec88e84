/*
 * Declares the access operations each resource type supports: changing access, reading a
 * resource's user and link accesses, and resolving an actor's permissions or a user's roles on one
 * or several resources. Implementations are found by the ResourceType they expose through
 * IResourceServiceBase.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoVik.Talk.Actors.Entities;
using TelnoVik.Talk.Permissions.Abstractions;
using TelnoVik.Talk.Permissions.Abstractions.Entities;
using TelnoVik.Talk.Resources.Entities;
using TelnoVik.Talk.Resources.Services;

namespace TelnoVik.Talk.Resources.Access.Services;

public interface IResourceAccessService : IResourceServiceBase
{
    Task ChangeResourceAccess(Resource resource, ResourceAccess request);
    Task ChangeResourceAccess(string domainId, string resourceKey, ResourceAccess request);
    Task<ResourceAccess> GetResourceAccess(string domainId, string resourceKey);
    Task<ResourceUserAccesses> GetResourceUserAccesses(string domainId, string resourceKey);
    Task<IReadOnlyCollection<string>> GetActorResourcePermissions(string domainId, string resourceKey, Actor actor, IPermissionDescriptionsCollection actorPermissions);
    Task<string?> GetUserResourceRole(string domainId, Resource resource, string userId);
    Task<UserResourcesRoles> GetUserResourcesRoles(string domainId, IReadOnlyCollection<Resource> resources, string userId);
}
