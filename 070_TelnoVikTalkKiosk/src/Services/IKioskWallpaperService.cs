/*
 * Manages kiosk wallpapers for a domain with the same create, count, find and find-by-key shape as
 * the screensaver service. Find accepts a kiosk token, a gadget token or neither, since both are
 * nullable. Delete needs the domain as well as the wallpaper, and SetDefaultWallpapers takes an
 * array of wallpaper keys. ClearCommonWallpapersCache takes no domain.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using TelnoVik.Talk.Kiosk.Models.Wallpaper;
using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.Kiosk.Services
{
    public interface IKioskWallpaperService
    {
        Task<KioskWallpaper> Create(UserDomain domain, string fileName, string fileKey);
        Task<int> AvailableWallpaperCount(UserDomain domain);
        Task<IEnumerable<Wallpaper>> Find(UserDomain domain, string? kioskToken, string? gadgetToken);
        Task<IEnumerable<RichWallpaper>> FindAll(UserDomain domain);
        Task<KioskWallpaper?> FindByKey(UserDomain domain, string key);
        Task Delete(UserDomain domain, KioskWallpaper wallpaper);
        Task SetDefaultWallpapers(UserDomain domain, string[] wallpaperKeys);
        Task ClearCommonWallpapersCache();
    }
}
