using TelnoVik.Talk.Kiosk.Models.Wallpaper;
using TelnoVik.Talk.MongoDb.Extensions;

namespace TelnoVik.Talk.Kiosk.Domain;

/// <summary>
/// Adds no members; gives wallpaper storage its own injectable type.
/// </summary>
public interface IKioskWallpaperRepository : IExtendedRepository<KioskWallpaper>
{
}
