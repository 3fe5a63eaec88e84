/*
 * Reports a missing wallpaper as a NotFoundException with code Kiosks.WallpaperNotFound.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;

namespace TelnoVik.Talk.Kiosk.Exceptions.Wallpapers
{
    public class KioskWallpaperNotFoundException : NotFoundException
    {
        /// <summary>
        /// Dictionary key wallpaperKey and template placeholder kioskWallpaperKey get the same
        /// value.
        /// </summary>
        public KioskWallpaperNotFoundException(string wallpaperKey)
            : base(ErrorCodes.Kiosks.WallpaperNotFound,
                   new Dictionary<string, object> {{"wallpaperKey", wallpaperKey}},
                   $"Обои {wallpaperKey} не найдены ",
                   LogLevel.Warning,
                   "Обои {kioskWallpaperKey} не найдены",
                   wallpaperKey)
        {
            // Exposed as a property so callers can read the key directly.
            WallpaperKey = wallpaperKey;
        }

        public string WallpaperKey { get; }
    }
}
