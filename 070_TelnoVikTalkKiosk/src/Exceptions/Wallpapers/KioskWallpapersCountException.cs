/*
 * Reports a wallpaper upload over the per-domain limit as a ForbiddenAccessException. It carries
 * the limit, the number already uploaded and the number being added.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;

namespace TelnoVik.Talk.Kiosk.Exceptions.Wallpapers
{
    public class KioskWallpapersCountException : ForbiddenAccessException
    {
        /// <summary>
        /// Fixed at 1000, private, and used only in this exception's dictionary, text and template
        /// values.
        /// </summary>
        private const int MaxWallpaperCountInDomain = 1000;

        /// <summary>
        /// Counts are only reported here. For example, 998 uploaded and 5 new files gives a text
        /// citing 1000, 998 and 5, passed to the template in placeholder order.
        /// </summary>
        public KioskWallpapersCountException(int availableWalpaperCount, int filesCount)
            : base(ErrorCodes.Kiosks.WallpapersCount,
                   new Dictionary<string, object>
                   {
                       {"maxWallpaperCountInDomain", MaxWallpaperCountInDomain},
                       {"availableWalpaperCount", availableWalpaperCount},
                       {"filesCount", filesCount}
                   },
                   $"Максимальное количество фонов: {MaxWallpaperCountInDomain}, " +
                   $"уже загружено: {availableWalpaperCount}, " +
                   $"попытались загрузить дополнительные: {filesCount}",
                   LogLevel.Warning,
                   "Максимальное количество фонов: {maxWallpaperCountInDomain}, уже загружено: {availableWalpaperCount}, попытались загрузить дополнительные: {filesCount}",
                   MaxWallpaperCountInDomain,
                   availableWalpaperCount,
                   filesCount)
        {
        }
    }
}
