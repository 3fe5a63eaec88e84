/*
 * Manages a domain's kiosk wallpapers and decides which ones a kiosk or gadget shows. Wallpapers
 * come from three sources: domain records in the repository, a common list fetched over HTTP and
 * kept in the distributed cache, and the fixed LocalWallpapers keys. Find tries the gadget's keys
 * first, then its kiosk's keys, then the domain's enabled-by-default records, and falls back to
 * common plus local wallpapers. Deleting a record re-enables every common and local key as a
 * default once no domain record is enabled by default.
 */
using System.Text.Json;

using Backyard.Data.Extensions;

using Microsoft.Extensions.Logging;

using MongoDB.Driver;

using TelnoVik.Talk.Common.Configuration;
using TelnoVik.Talk.Common.Exceptions;
using TelnoVik.Talk.DistributedCache.Abstractions;
using TelnoVik.Talk.Kiosk.Configuration;
using TelnoVik.Talk.Kiosk.Domain;
using TelnoVik.Talk.Kiosk.Gadget;
using TelnoVik.Talk.Kiosk.Models.Wallpaper;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.Platform.UserDomains;
using TelnoVik.Talk.Platform.UserDomains.Domain;
using TelnoVik.Talk.Platform.UserDomains.Storage;

namespace TelnoVik.Talk.Kiosk.Services;

public partial class KioskWallpaperService : IKioskWallpaperService
{
    public KioskWallpaperService(IKioskWallpaperRepository repository,
                                 IKioskDaemonService daemonService,
                                 IHttpClientFactory httpClientFactory,
                                 IKioskGadgetService gadgetService,
                                 KioskSubsystemConfiguration configuration,
                                 ILogger<KioskWallpaperService> logger,
                                 ITalkDistributedCache talkDistributedCache)
    {
        _repository = repository;
        _daemonService = daemonService;
        _httpClientFactory = httpClientFactory;
        _gadgetService = gadgetService;
        _configuration = configuration;
        _logger = logger;
        _talkDistributedCache = talkDistributedCache;
    }

    public async Task<KioskWallpaper> Create(UserDomain? domain, string fileName, string fileKey)
    {
        // Builds a user-sourced record that starts out not enabled by default. Its path is the
        // base path plus the file key, so key "abc" gives "/api/file/abc".
        var wallpaper = KioskWallpaper.Create(domain, fileName, fileKey, KioskCustomWallpaperBasePath + fileKey, KioskWallpaperSource.User, false, null);
        await _repository.AddAsync(wallpaper);
        return wallpaper;
    }

    public async Task<int> AvailableWallpaperCount(UserDomain? domain)
    {
        // Counts only User-sourced records in the domain, so common and local entries stored for
        // the domain do not use up the quota. The domain must not be null here.
        var count = await _repository.GetAll().CountAsync(
                        x => x.DomainId == domain!.Id
                             && x.Source == KioskWallpaperSource.User);

        // Clamps at zero: with 1005 user wallpapers the result is 0, not -5.
        return Math.Max(0, MaxWallpaperCountInDomain - count);
    }

    public async Task<IEnumerable<Wallpaper>> Find(UserDomain? domain, string? kioskToken, string? gadgetToken)
    {
        var isGadget = !string.IsNullOrWhiteSpace(gadgetToken);
        // A gadget token alone is enough to count as a kiosk request, even when the kiosk token is
        // empty.
        var isKiosk = isGadget || !string.IsNullOrWhiteSpace(kioskToken);
        if (domain == null || !isKiosk)
            return await GetCommonAndLocalWallpapers();

        // Keeps local keys, which never carry a path, and drops any other entry whose path is
        // empty, such as a common key that the current common list no longer resolves.
        var wallpapers = (await (isGadget
                                     ? FindGadgetWallpapers(domain, gadgetToken)
                                     : FindKioskWallpapersByToken(domain, kioskToken)))
                         .Where(x => LocalWallpapers.Contains(x.Key) || !string.IsNullOrEmpty(x.Path))
                         .ToArray();
        // If filtering leaves nothing, only the local wallpapers are returned, not the common
        // ones.
        return wallpapers.Length != 0 ? wallpapers : FindLocalWallpapers();
    }

    public async Task<IEnumerable<RichWallpaper>> FindAll(UserDomain domain)
    {
        var commonWallpapers = await FindCommonWallpapers();

        if (domain == null)
        {
            // Without a domain, every common and local wallpaper is reported as enabled by
            // default.
            return GetRichCommonWallpapers(commonWallpapers, true)
                   .Concat(GetRichLocalWallpapers(true));
        }

        var wallpapers = await _repository.GetAll().Where(x => x.DomainId == domain.Id).ToListAsync();
        var paths = GetCommonPaths(commonWallpapers);
        return wallpapers
               .Select(RichWallpaper.From)
               .Select(x =>
               {
                   // A domain record whose key matches a common wallpaper takes that wallpaper's
                   // current path, so stored Talk records without a path still get a URL.
                   if (!paths.TryGetValue(x.Key, out var path)) return x;
                   return x with { Path = path };
               })
               .Concat(GetRichCommonWallpapers(wallpapers, commonWallpapers))
               .Concat(GetRichLocalWallpapers(wallpapers))
               .Where(x => LocalWallpapers.Contains(x.Key) || !string.IsNullOrEmpty(x.Path))
               .DistinctBy(x => x.Key);
    }

    public async Task ClearCommonWallpapersCache()
    {
        // Removing the entry makes the next FindCommonWallpapers call fetch the list again over
        // HTTP.
        await _talkDistributedCache.Remove(CommonWallpapersCacheKey);
    }

    public async Task<KioskWallpaper?> FindByKey(UserDomain? domain, string key)
    {
        if (domain == null) return null;
        return await _repository.GetAll().Where(x => x.DomainId == domain.Id && x.Key == key).FirstOrDefaultAsync();
    }

    public async Task Delete(UserDomain? domain, KioskWallpaper wallpaper)
    {
        await _repository.DeleteAsync(wallpaper);
        // Runs after the delete, so removing the last enabled-by-default record restores the
        // common and local defaults.
        await EnableDefaultWallpapersIfNoCustomDefault(domain!);
    }

    public async Task SetDefaultWallpapers(UserDomain domain, string[]? wallpaperKeys)
    {
        // A null key list becomes empty, so every affected wallpaper is disabled.
        wallpaperKeys ??= [];
        var affectedWallpapers = (await FindAffectedDefaultWallpapers(domain, wallpaperKeys)).ToArray();
        foreach (var affectedWallpaper in affectedWallpapers)
        {
            // Each affected wallpaper ends up enabled exactly when its key is in the list, and
            // disabled otherwise.
            affectedWallpaper.SetIsEnabledByDefault(wallpaperKeys.Contains(affectedWallpaper.Key));
        }

        await _repository.UpdateAll(affectedWallpapers);
        _logger.LogInformation("Включены обои по умолчанию {wallpaperKeys}, обновлено {affectedWallpapersCount} обоев",
                               wallpaperKeys,
                               affectedWallpapers.Length);
    }

    private static IEnumerable<RichWallpaper> GetRichCommonWallpapers(IEnumerable<KioskWallpaper> wallpapers, IEnumerable<Wallpaper> commonWallpapers)
    {
        // Common wallpapers count as enabled only while no domain record is enabled by default.
        var isAllEnabled = wallpapers.All(x => !x.IsEnabledByDefault);
        return GetRichCommonWallpapers(commonWallpapers, isAllEnabled);
    }

    private static IEnumerable<RichWallpaper> GetRichCommonWallpapers(IEnumerable<Wallpaper> commonWallpapers, bool isAllEnabled)
    {
        // Sorting by key and adding the index in seconds to a fixed date makes the dates follow
        // key order: three keys get 00:00:00, 00:00:01 and 00:00:02 on 1980-06-01.
        return commonWallpapers
               .OrderBy(x => x.Key)
               .Select((x, i) => new RichWallpaper(x.Key, x.Path, KioskWallpaperSource.Talk, isAllEnabled, new DateTime(1980, 6, 1).AddSeconds(i), null));
    }

    private static IEnumerable<RichWallpaper> GetRichLocalWallpapers(IEnumerable<KioskWallpaper> wallpapers)
    {
        var isAllEnabled = wallpapers.All(x => !x.IsEnabledByDefault);
        return GetRichLocalWallpapers(isAllEnabled);
    }

    private static IEnumerable<RichWallpaper> GetRichLocalWallpapers(bool isAllEnabled)
    {
        // The date is a fixed day offset by the key's hash in milliseconds. The hash can be
        // negative and reaches about ±24.8 days. string.GetHashCode is randomized per process in
        // .NET, so this date can change between runs.
        return LocalWallpapers
               .Select(x => new RichWallpaper(x, null, KioskWallpaperSource.Local, isAllEnabled, new DateTime(1970, 6, 1).AddMilliseconds(x.GetHashCode()), null));
    }

    private static KioskWallpaper MakeExternalWallpaper(UserDomain domain, string x)
    {
        // A Talk-sourced record with no file name or path. Its path is filled in from the common
        // list when it is read.
        return KioskWallpaper.Create(domain, null, x, null, KioskWallpaperSource.Talk, false,
                                     new DateTime(1980, 6, 1).AddMilliseconds(x.GetHashCode()));
    }

    private static KioskWallpaper MakeLocalWallpaper(UserDomain domain, string key)
    {
        return KioskWallpaper.Create(domain, null, key, null, KioskWallpaperSource.Local, false,
                                     new DateTime(1970, 6, 1).AddMilliseconds(key.GetHashCode()));
    }

    /// <summary>
    /// Entries with an empty key or path are skipped. ToDictionary throws ArgumentException if two
    /// remaining entries share a key.
    /// </summary>
    private static Dictionary<string, string?> GetCommonPaths(IEnumerable<Wallpaper> commonWallpapers) =>
        commonWallpapers.Where(x => !string.IsNullOrEmpty(x.Key) && !string.IsNullOrEmpty(x.Path)).ToDictionary(x => x.Key, x => x.Path);

    private async Task<Wallpaper[]> FindCommonWallpapers()
    {
        // On-prem installs never fetch or cache common wallpapers.
        if (EnvironmentSettings.IsOnPrem())
            return [];

        var wallpapers = await _talkDistributedCache.Get<Wallpaper[]>(CommonWallpapersCacheKey);
        if (wallpapers != null)
            return wallpapers;

        wallpapers = await GetCommonWallpapers();
        // A failed fetch returns null and is not cached, so the next call tries again. A
        // successful but empty list is cached like any other.
        if (wallpapers != null)
        {
            // The entry is kept 30 days in the distributed cache but only 1 second locally, so a
            // cache removal shows up almost at once.
            await _talkDistributedCache.Set(CommonWallpapersCacheKey, wallpapers, CommonWallpapersDistributedCachePeriod, CommonWallpapersLocalCachePeriod);
        }

        return wallpapers ?? [];
    }

    private async Task<Wallpaper[]?> GetCommonWallpapers()
    {
        try
        {
            using var client = _httpClientFactory.CreateClient();
            // The request is cut off after 10 seconds. The timeout raises an exception that the
            // catch below handles.
            client.Timeout = GetCommonWallpapersTimeout;
            var json = await client.GetStringAsync(_configuration.DefaultWallpaperAddress);
            // Property names match case-insensitively. A null JSON body or a missing Items gives
            // null, which callers treat as a failed fetch.
            var wallpapers = JsonSerializer.Deserialize<WallpaperInfo>(json, KioskWallPaperSerializationOptions);
            return wallpapers?.Items;
        }
        catch (Exception ex)
        {
            // For HTTP failures the status code is appended to the logged message. Any exception
            // ends in null rather than propagating.
            var exStatus = ex is HttpRequestException httpEx
                               ? $" with StatusCode={httpEx.StatusCode}"
                               : string.Empty;
            _logger.LogWarning("Ошибка - {errorMessage}, при получении общих обоев из {defaultWallpaperAddress}", ex.Message + exStatus, _configuration.DefaultWallpaperAddress);
            return null;
        }
    }

    private static Wallpaper[] FindLocalWallpapers()
    {
        return LocalWallpapers
               .Select(x => new Wallpaper(x, null))
               .ToArray();
    }

    private async Task<IEnumerable<Wallpaper>> FindDefaultDomainWallpapers(UserDomain? domain)
    {
        // Only records enabled by default count. If there are none, the result is the common plus
        // local list.
        var wallpapers = await _repository.GetAll().Where(x => x.DomainId == domain!.Id && x.IsEnabledByDefault).ToListAsync();
        var commonWallpapers = await FindCommonWallpapers();
        if (wallpapers.Count == 0)
        {
            return commonWallpapers.Concat(FindLocalWallpapers());
        }

        var paths = GetCommonPaths(commonWallpapers);

        return wallpapers
               .Select(Wallpaper.From)
               .Select(x =>
               {
                   // Local-sourced records get no path from the common list; Find keeps them only
                   // if their key is still in LocalWallpapers.
                   if (!paths.TryGetValue(x.Key, out var path)) return x;
                   return x with { Path = path };
               });
    }

    private async Task<IEnumerable<Wallpaper>> FindGadgetWallpapers(UserDomain domain, string? gadgetToken)
    {
        // An unknown gadget falls back to common plus local wallpapers, not to the domain's
        // defaults.
        var gadget = await _gadgetService.GetByToken(domain.Id, gadgetToken);
        if (gadget == null)
            return await GetCommonAndLocalWallpapers();
        if (gadget.WallpaperKeys == null || gadget.WallpaperKeys.Length == 0)
            return await FindKioskWallpapersById(domain, gadget.KioskId);

        return await FindInternal(domain, gadget.WallpaperKeys);
    }

    private async Task<IEnumerable<Wallpaper>> FindKioskWallpapersByToken(UserDomain domain, string? kioskToken)
    {
        var kiosk = await _daemonService.GetByToken(domain.Id, kioskToken);
        return await FindKioskWallpapers(domain, kiosk);
    }

    private async Task<IEnumerable<Wallpaper>> FindKioskWallpapersById(UserDomain domain, string? kioskId)
    {
        var kiosk = await _daemonService.GetById(domain.Id, kioskId);
        return await FindKioskWallpapers(domain, kiosk);
    }

    private async Task<IEnumerable<Wallpaper>> FindKioskWallpapers(UserDomain domain, KioskDaemon? kiosk)
    {
        var domainId = domain.Id;
        if (kiosk == null)
            return await GetCommonAndLocalWallpapers();

        // A kiosk without keys, or one belonging to another domain, gets the domain's defaults
        // instead of its own configuration.
        if (kiosk.Configuration.WallpaperKeys == null || kiosk.Configuration.WallpaperKeys.Length == 0 || kiosk.DomainId != domainId)
            return await FindDefaultDomainWallpapers(domain);

        return await FindInternal(domain, kiosk.Configuration.WallpaperKeys);
    }

    private async Task<IEnumerable<Wallpaper>> GetCommonAndLocalWallpapers()
    {
        var commonWallpapers = await FindCommonWallpapers();
        var localWallpapers = FindLocalWallpapers();
        return commonWallpapers.Concat(localWallpapers);
    }

    private async Task EnableDefaultWallpapersIfNoCustomDefault(UserDomain domain)
    {
        // True if at least one record in the domain is enabled by default.
        var hasCustomDefault = await _repository.GetAll().Where(w => w.DomainId == domain.Id)
                                                .AnyAsync(w => w.IsEnabledByDefault);
        if (!hasCustomDefault)
        {
            _logger.LogInformation("Удалены последние включенные по умолчанию обои на пространстве, включаем стандартные");
            // Keys of every common and local wallpaper are enabled as the new defaults.
            var wallpapers = (await GetCommonAndLocalWallpapers()).Select(w => w.Key).ToArray();
            await SetDefaultWallpapers(domain, wallpapers);
        }
    }

    private readonly IKioskWallpaperRepository _repository;
    private readonly IKioskDaemonService _daemonService;
    private readonly IHttpClientFactory _httpClientFactory;
    private readonly IKioskGadgetService _gadgetService;
    private readonly KioskSubsystemConfiguration _configuration;
    private readonly ILogger<KioskWallpaperService> _logger;
    private readonly ITalkDistributedCache _talkDistributedCache;

    /// <summary>
    /// Prefix joined directly with the file key, so it ends with a slash.
    /// </summary>
    private const string KioskCustomWallpaperBasePath = "/api/file/";
    public const int MaxWallpaperCountInDomain = 1000;
    public const int MaxWallpaperCountInSelection = 30;
    public const string CommonWallpapersCacheKey = "CommonWallpapersCacheKey";
    private static readonly TimeSpan GetCommonWallpapersTimeout = TimeSpan.FromSeconds(10);
    private static readonly TimeSpan CommonWallpapersDistributedCachePeriod = TimeSpan.FromDays(30);
    /// <summary>
    /// The 10-second timeout bounds how long a request waits for the common list. The cache periods
    /// decide how long a fetched list is reused.
    /// </summary>
    private static readonly TimeSpan CommonWallpapersLocalCachePeriod = TimeSpan.FromSeconds(1);

    private static readonly JsonSerializerOptions KioskWallPaperSerializationOptions = new()
    {
        PropertyNameCaseInsensitive = true
    };

    /// <summary>
    /// Keys that are recognized without a stored path. They appear as Local-sourced wallpapers in
    /// every fallback list.
    /// </summary>
    public static readonly string[] LocalWallpapers = [
        "01-fall-background.webp",
        "03-summer-background.webp",
        "11-fall-background.webp"
    ];
}
