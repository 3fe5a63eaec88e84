/*
 * Turns role assignments keyed by user key into user-id based accesses. It also filters kiosk
 * users out of access lists, using either a supplied user map or users loaded through
 * IUsersService.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Platform.Users.Services;

namespace TelnoVik.Talk.Resources.Access.Extensions;

public static class ResourceUserAccessExtensions
{
    public static ResourceUserAccesses ToResourceUserAccesses(this IEnumerable<ResourceUserRole> userRoles, Dictionary<string, User> users)
    {
        // Keeps only the first role for each UserKey, then drops keys with no entry in users or
        // whose user has a null Id. Two roles for the same key therefore yield one access.
        return new ResourceUserAccesses(userRoles
                                        .DistinctBy(u => u.UserKey)
                                        .Select(x => (UserId: users.GetValueOrDefault(x.UserKey)?.Id, RoleId: x.RoleId))
                                        .Where(x => x.UserId != null)
                                        .Select(x => new ResourceUserAccess(x.UserId!, x.RoleId)));
    }

    public static async Task<IReadOnlyCollection<ResourceUserAccess>> ExcludeKiosks(this IReadOnlyCollection<ResourceUserAccess> userAccesses, IUsersService usersService)
    {
        // Loads all listed users in one call. ToDictionary throws if the service returns the same
        // Id twice.
        var usersMap = (await usersService.GetByIds(userAccesses.Select(user => user.UserId).ToArray(), bypassFlushCache: false))
                       .ToDictionary(user => user.Id);

        return userAccesses.ExcludeKiosks(usersMap).ToArray();
    }

    public static IEnumerable<ResourceUserAccess> ExcludeKiosks(this IEnumerable<ResourceUserAccess> userAccesses, Dictionary<string, User> usersMap)
    {
        // Users missing from the map are kept, and only users known to be kiosks are removed.
        return userAccesses
               .Where(member => !usersMap.TryGetValue(member.UserId, out var user) || user.Type != UserType.Kiosk);
    }
}
