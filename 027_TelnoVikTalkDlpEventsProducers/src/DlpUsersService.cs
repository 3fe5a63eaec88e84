/*
 * Turns different user descriptions into DLP users. Anonymous users are built directly from their
 * anonymous id and name. Other users are looked up in the users cache by id, or by domain and key,
 * and a warning is logged when no user is found.
 */
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using TelnoVik.Talk.Dlp.Common.Extensions;
using TelnoVik.Talk.Dlp.Common.Models.Vcs;
using TelnoVik.Talk.Platform.Users.Domain;
using TelnoVik.Talk.Platform.Users.Services;
using UserExtensions = TelnoVik.Talk.Dlp.Common.Extensions.UserExtensions;
using TelnoVik.Talk.WebSockets;

namespace TelnoVik.Talk.Dlp.EventsProducers;

public class DlpUsersService : IDlpUsersService
{
    private IUsersCache usersCache;
    private ILogger<DlpUsersService> logger;

    public DlpUsersService(IUsersCache usersCache, ILogger<DlpUsersService> logger)
    {
        this.usersCache = usersCache;
        this.logger = logger;
    }

    public async Task<DlpUser?> GetDlpUser(WsUserInfo userInfo)
    {
        // Anonymous users skip the cache lookup and its warning.
        if (userInfo.IsAnonymous)
            return DlpUser.CreateAnonymous(userInfo.AnonymousId, userInfo.AnonymousName);

        return await GetDlpUser(userInfo.UserId);
    }

    /// <summary>
    /// This has the same logic as the WebSocket overload, for the platform UserInfo type, so keep
    /// the two in step when changing either.
    /// </summary>
    public async Task<DlpUser?> GetDlpUser(UserInfo userInfo)
    {
        if (userInfo.IsAnonymous)
            return DlpUser.CreateAnonymous(userInfo.AnonymousId, userInfo.AnonymousName);

        return await GetDlpUser(userInfo.UserId);
    }

    public async Task<DlpUser?> GetDlpUser(string userId)
    {
        var user = await usersCache.Get(userId);
        // A missing user is not an error: it is logged and null is returned to the caller.
        if (user == null)
            logger.LogWarning("Пользователь {UserId} не существует", userId);

        return user?.ToDlpUser();
    }

    public async Task<DlpUser?> GetDlpUserByKey(string domainId, string userKey)
    {
        // This has the same null handling as the id lookup, with the domain included in the
        // warning for context.
        var user = await usersCache.GetByKey(domainId, userKey);
        if (user == null)
            logger.LogWarning("Пользователь с ключом {UserKey} не найден в домене {DomainId}", userKey, domainId);

        return user?.ToDlpUser();
    }
}
