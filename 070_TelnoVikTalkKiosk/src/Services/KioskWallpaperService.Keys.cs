using Backyard.Data.Extensions;

using TelnoVik.Talk.Kiosk.Models.Wallpaper;
using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.Kiosk.Services;

public partial class KioskWallpaperService
{
    /// <summary>
    /// The chosen wallpapers: the domain's stored ones, then shared and built-in images with those keys.
    /// </summary>
    private async Task<IEnumerable<Wallpaper>> FindInternal(UserDomain domain, string[] keys)
    {
        var stored = await _repository.GetAll().Where(x => x.DomainId == domain.Id && keys.Contains(x.Key)).ToListAsync();
        var paths = GetCommonPaths(await FindCommonWallpapers());
        // Stored records take the shared path when their key matches. DistinctBy keeps the first
        // item per key, so stored wallpapers win over shared ones, and shared ones win over
        // built-in ones.
        return stored.Select(Wallpaper.From)
                     .Select(x => paths.TryGetValue(x.Key, out var path) ? x with { Path = path } : x)
                     .Concat(keys.Where(paths.ContainsKey).Select(x => new Wallpaper(x, paths[x])))
                     .Concat(FindLocalWallpapers().Where(x => keys.Contains(x.Key)))
                     .DistinctBy(x => x.Key);
    }

    /// <summary>
    /// Every stored wallpaper of the domain; a chosen shared or built-in image without a record gets one stored first.
    /// </summary>
    private async Task<IEnumerable<KioskWallpaper>> FindAffectedDefaultWallpapers(UserDomain domain, string[] wallpaperKeys)
    {
        // Loads every wallpaper of the domain, not only the chosen ones, because the result covers
        // the whole domain.
        var wallpapers = await _repository.GetAll().Where(x => x.DomainId == domain.Id).ToListAsync();
        var storedKeys = wallpapers.Select(x => x.Key).ToHashSet();
        var added = (await FindCommonWallpapers()).Select(x => x.Key)
                                                  .Where(x => wallpaperKeys.Contains(x) && !storedKeys.Contains(x))
                                                  .Select(x => MakeExternalWallpaper(domain, x))
                                                  .Concat(LocalWallpapers.Where(x => wallpaperKeys.Contains(x) && !storedKeys.Contains(x))
                                                                         .Select(x => MakeLocalWallpaper(domain, x)))
                                                  .ToList();
        // Skips the write when nothing is new, so AddAllAsync is never called with an empty list.
        if (added.Count > 0)
            await _repository.AddAllAsync(added);
        // Returns the newly stored records together with the ones already loaded.
        return wallpapers.Concat(added);
    }
}
