/*
 * Manages custom screensavers per user domain. It stores new ones with a file URL path built from
 * the file key, reports how much of the per-domain quota is left, lists screensavers or looks them
 * up by key, and deletes them. The kiosk-facing lookup resolves a kiosk daemon from its token
 * through the daemon service. It then returns screensavers named in that kiosk's configuration
 * only when the kiosk belongs to the requested domain. Queries are filtered by domain id, and a
 * null domain gives an empty result or null.
 */
using Backyard.Data;
using Backyard.Data.Extensions;

using TelnoVik.Talk.Kiosk.Domain;
using TelnoVik.Talk.Kiosk.Models.Screensaver;
using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.Kiosk.Services;

public partial class KioskScreensaverService : IKioskScreensaverService
{
    public KioskScreensaverService(IKioskScreensaverRepository repository, IKioskDaemonService daemonService)
    {
        _repository = repository;
        _daemonService = daemonService;
    }

    public async Task<KioskScreensaver> Create(UserDomain domain, string fileName, string fileKey)
    {
        // The stored path is the base path followed by the key; for example, key "abc" gives
        // "/api/file/abc".
        var screensaver = KioskScreensaver.Create(domain, fileName, fileKey, KioskCustomScreensaverBasePath + fileKey);
        await _repository.AddAsync(screensaver);

        return screensaver;
    }

    public async Task<int> AvailableScreensaverCount(UserDomain domain)
    {
        var count = await _repository.GetAll().CountAsync(x => x.DomainId == domain.Id);
        // Remaining quota against the per-domain cap. For example, 998 existing screensavers leave
        // 2; if the count ever exceeds 1000, the negative difference is clamped to 0.
        var availableCount = MaxScreensaverCountInDomain - count;

        return Math.Max(0, availableCount);
    }

    /// <summary>
    /// Results come only through a kiosk token; a valid domain without a token still gets an empty
    /// list.
    /// </summary>
    public async Task<IEnumerable<Screensaver>> Find(UserDomain? domain, string? kioskToken)
    {
        if (domain is null)
            return [];
        if (kioskToken != null)
            return await FindKioskScreensaversByToken(domain, kioskToken);
        return [];
    }

    public async Task<IEnumerable<RichScreensaver>> FindAll(UserDomain? domain)
    {
        if (domain is null)
            return [];
        var screensavers = await _repository.GetAll().Where(x => x.DomainId == domain.Id).ToListAsync();
        return screensavers.Select(RichScreensaver.From);
    }

    public async Task<KioskScreensaver?> FindByKey(UserDomain? domain, string key)
    {
        if (domain is null)
            return null;
        return await _repository.GetAll().Where(x => x.DomainId == domain.Id && x.Key == key).FirstOrDefaultAsync();
    }

    public async Task Delete(KioskScreensaver screensaver)
    {
        await _repository.DeleteAsync(screensaver);
    }

    public static readonly TimeSpan MinWaitScreensaverShow = TimeSpan.FromMinutes(5);
    public static readonly TimeSpan MaxWaitScreensaverShow = TimeSpan.FromMinutes(30);

    private const string KioskCustomScreensaverBasePath = "/api/file/";
    public const int MaxScreensaverCountInDomain = 1000;
    public const int MaxScreensaverCountInSelection = 30;

    private readonly IKioskScreensaverRepository _repository;
    private readonly IKioskDaemonService _daemonService;

    private async Task<IEnumerable<Screensaver>> FindKioskScreensaversByToken(UserDomain domain, string kioskToken)
    {
        var kiosk = await _daemonService.GetByToken(domain.Id, kioskToken);
        return FindKioskScreensavers(domain, kiosk);
    }

    private IEnumerable<Screensaver> FindKioskScreensavers(UserDomain domain, KioskDaemon? kiosk)
    {
        // Returns nothing when the token matched no kiosk, the kiosk has no screensaver keys
        // configured, or the kiosk belongs to a different domain. This way a kiosk from another
        // domain receives none of this domain's screensavers.
        if (kiosk?.Configuration.ScreensaverKeys == null
            || kiosk.Configuration.ScreensaverKeys.Length == 0
            || kiosk.DomainId != domain.Id)
            return [];

        return FindKioskScreensaversByKeys(domain, kiosk.Configuration.ScreensaverKeys);
    }
}
