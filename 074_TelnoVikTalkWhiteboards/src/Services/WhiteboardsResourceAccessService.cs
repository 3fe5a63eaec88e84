/*
 * Adapts the generic ResourceAccessService to whiteboards. Access changes go to the base service
 * only when there are user accesses, and they are always written to the whiteboard through
 * IWhiteboardsService together with its link access. Link access and permissions are read from the
 * stored whiteboard, with external users gaining extra permissions when its link is open to
 * everyone. Role lookups that throw in the base service are logged and replaced by a local rule
 * based on the resource's creator and its user list.
 */
using Microsoft.Extensions.Logging;

using MongoDB.Driver;

using TelnoVik.Talk.Actors.Entities;
using Talk.Platform.Common.Actors;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Permissions.Abstractions;
using TelnoVik.Talk.Permissions.Abstractions.Entities;
using TelnoVik.Talk.Resources;
using TelnoVik.Talk.Resources.Access;
using TelnoVik.Talk.Resources.Access.LinkAccess;
using TelnoVik.Talk.Resources.Access.Services;
using TelnoVik.Talk.Resources.Entities;
using TelnoVik.Talk.UserRoles.WebService.Client;
using TelnoVik.Talk.Whiteboards.Exceptions;
using static TelnoVik.Talk.Whiteboards.Permissions.Roles;

namespace TelnoVik.Talk.Whiteboards.Services;

public class WhiteboardsResourceAccessService : ResourceAccessService
{
    public WhiteboardsResourceAccessService(IUserRolesWebServiceClient userRolesWebServiceClient, IWhiteboardsService whiteboardsService, ILogger<WhiteboardsResourceAccessService> logger)
        : base(userRolesWebServiceClient)
    {
        _whiteboardsService = whiteboardsService;
        _logger = logger;
    }

    public override ResourceType ResourceType => ResourceType.Whiteboard;

    public override async Task ChangeResourceAccess(string domainId, string resourceKey, ResourceAccess request)
    {
        // An unknown whiteboard key makes the change a silent no-op.
        var whiteboard = await _whiteboardsService.Get(domainId, resourceKey);
        if (whiteboard is null)
            return;
        await ChangeResourceAccess(whiteboard, request);
    }

    public override async Task ChangeResourceAccess(Resource resource, ResourceAccess request)
    {
        string[]? userIds = null;
        // Only with at least one user access are the base change and the user id collection run;
        // otherwise userIds stays null.
        if (request.UserAccesses?.Any() == true)
        {
            await base.ChangeResourceAccess(resource.DomainId, resource.Key, request);
            userIds = GetUserIds(resource, request.UserAccesses);
        }

        // Runs in every case, so the link access is passed on even when there are no user
        // accesses.
        await _whiteboardsService.UpdateUserRights(resource.DomainId, resource.Key, userIds, request.LinkAccess);
    }

    protected override async Task<ResourceLinkAccess> GetResourceLinkAccess(string domainId, string resourceKey)
    {
        // A missing whiteboard and a whiteboard with no LinkAccess both give a link access with
        // scope None.
        return (await _whiteboardsService.Get(domainId, resourceKey))?.LinkAccess ?? new ResourceLinkAccess(ResourceLinkAccessScope.None);
    }

    /// <summary>
    /// Throws WhiteboardNotFoundException for an unknown key. External users also get the
    /// ContentEditor permissions when the link is open to everyone (Global). Distinct removes the
    /// duplicates that adding these can create.
    /// </summary>
    public override async Task<IReadOnlyCollection<string>> GetActorResourcePermissions(
        string domainId,
        string resourceKey,
        Actor actor,
        IPermissionDescriptionsCollection actorPermissions
    )
    {
        var whiteboard = await _whiteboardsService.Get(domainId, resourceKey)
                         ?? throw new WhiteboardNotFoundException(resourceKey);

        var permissions = (await base.GetActorResourcePermissions(domainId, resourceKey, actor, actorPermissions)).AsEnumerable();
        // Actors that are not external users get the base permissions unchanged.
        if (actor.Type != ActorType.ExternalUser)
            return permissions.ToArray();
        if (whiteboard.LinkAccess is {Scope: ResourceLinkAccessScope.Global})
            permissions = permissions.Concat(ContentEditor.Permissions);
        return permissions.Distinct().ToArray();
    }

    public override async Task<string> GetUserResourceRole(string domainId, Resource resource, string userId)
    {
        // The creator is treated as owner without asking the base role lookup.
        if (resource.CreatedBy.Id == userId)
            return "owner";

        // Any exception from the base lookup is logged and answered with the fallback role, so a
        // failure there does not reach the caller.
        try
        {
            return await base.GetUserResourceRole(domainId, resource, userId);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Ошибка получения роли на ресурс из ролевой модели. Получаем роль резервным способом");
            return GetFallbackWhiteboardUserRole(resource, userId);
        }
    }

    public override async Task<UserResourcesRoles> GetUserResourcesRoles(
        string domainId,
        IReadOnlyCollection<Resource> resources,
        string userId)
    {
        try
        {
            return await base.GetUserResourcesRoles(domainId, resources, userId);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "Ошибка получения ролей на ресурсы из ролевой модели. Получаем роли резервным способом");

            // Each resource gets the fallback role for the user, paired with its key.
            var whiteboardRoles = resources.Select(w => new ResourceKeyRolePair(w.Key, GetFallbackWhiteboardUserRole(w, userId)));
            return new UserResourcesRoles(whiteboardRoles);
        }
    }

    /// <summary>
    /// Fallback order: creator gives "owner", being listed in UserIds gives "viewer", anything else
    /// gives "none". Example: a user u1 who did not create the board, on a board with UserIds
    /// ["u1","u2"], gets "viewer".
    /// </summary>
    private static string GetFallbackWhiteboardUserRole(Resource whiteboard, string userId)
    {
        if (whiteboard.CreatedBy.Id == userId)
            return "owner";
        if (whiteboard.UserIds.Contains(userId))
            return "viewer";
        return "none";
    }

    private readonly IWhiteboardsService _whiteboardsService;
    private readonly ILogger<WhiteboardsResourceAccessService> _logger;
}
