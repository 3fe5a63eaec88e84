/*
 * Contract for checking actor permissions and invalidating cached permissions. It includes the
 * batch queries that ActorPermissionsServiceExtensions builds on.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoVik.Talk.Actors.Entities;
using TelnoVik.Talk.Permissions.Abstractions;
using TelnoVik.Talk.Permissions.Abstractions.Entities;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Resources;

namespace TelnoVik.Talk.Permissions.Services;

public interface IActorPermissionsService
{
    /// <summary>
    /// By default the check runs at domain level with no resource key. The extension methods rely
    /// on these defaults.
    /// </summary>
    Task<bool> HasActorPermissions(
        IActorRef actorRef,
        string productId,
        string[] requiredPermissionIds,
        ResourceType resourceType = ResourceType.Domain,
        string resourceKey = null);
    Task<bool> HasActorPermissions(IActorRef actor, PermissionDescription permission);
    Task<IPermissionDescriptionsCollection> GetActorPermissions(Actor actor);
    /// <summary>
    /// Takes a domain id and a batch of user ids rather than actors.
    /// </summary>
    Task InvalidatePermissionsCache(string domainId, string[] userIds);
    Task<bool> IsActorApplicationAndHasPermission(Actor actor, PermissionDescription permission);
    Task<bool> HasActorWithPermission(UserDomain domain, List<IActorRef> actorRefs, PermissionDescription permissionDescription);
    /// <summary>
    /// Returns the subset of actorRefs that lack the permission. The room conference extension
    /// instead returns an empty array when the domain flag is off.
    /// </summary>
    Task<IActorRef[]> GetActorsWithoutPermission(UserDomain domain, IReadOnlyCollection<IActorRef> actorRefs, PermissionDescription permissionDescription);
}
