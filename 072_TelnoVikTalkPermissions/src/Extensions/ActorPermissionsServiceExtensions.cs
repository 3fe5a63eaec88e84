/*
 * Wraps IActorPermissionsService with checks for two conference permissions. The room conference
 * creation checks first read the domain's conferencing flag. When that flag is off, they skip the
 * service and every actor counts as allowed. When it is on, the permission is passed to the
 * service as a product id and a one-element permission id array.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using TelnoVik.Talk.Actors.Entities;
using TelnoVik.Talk.Permissions.Abstractions.Entities;
using TelnoVik.Talk.Permissions.Model;
using TelnoVik.Talk.Permissions.Services;
using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.Permissions.Extensions;

public static class ActorPermissionsServiceExtensions
{
    public static async Task<bool> HasRoomCreateConferencePermission(this IActorPermissionsService actorPermissionsService, UserDomain domain, IActorRef actor)
    {
        if (!domain.Features.Conferencing.EnableCreateConferencePermission)
            return true;

        PermissionRef permissionRef = Permission.RoomCreateConference;
        return await actorPermissionsService.HasActorPermissions(actor, permissionRef.ProductId, new[] { permissionRef.PermissionId });
    }

    /// <summary>
    /// Returns an empty array when the flag is off, which matches the single-actor method.
    /// Otherwise the service decides which of the actors lack the permission.
    /// </summary>
    public static async Task<IActorRef[]> GetActorsWithoutRoomCreateConferencePermission(this IActorPermissionsService actorPermissionsService, UserDomain domain, IReadOnlyCollection<IActorRef> actors)
    {
        if (!domain.Features.Conferencing.EnableCreateConferencePermission)
            return Array.Empty<IActorRef>();

        return await actorPermissionsService.GetActorsWithoutPermission(domain, actors, Permission.RoomCreateConference);
    }

    /// <summary>
    /// Unlike the two methods above, this one consults no domain flag, so the service is always
    /// asked about the group permission.
    /// </summary>
    public static async Task<bool> HasWriteDomainConferencesPermission(this IActorPermissionsService actorPermissionsService, IActorRef actor)
    {
        PermissionRef permissionRef = PermissionGroup.WriteDomainConferences;
        return await actorPermissionsService.HasActorPermissions(actor, permissionRef.ProductId, new[] { permissionRef.PermissionId });
    }
}
