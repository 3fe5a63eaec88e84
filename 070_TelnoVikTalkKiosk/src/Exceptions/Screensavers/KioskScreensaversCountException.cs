/*
 * Reports a screensaver upload over the per-domain limit as a ForbiddenAccessException. It carries
 * the limit, the count already present and the count being added.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;

namespace TelnoVik.Talk.Kiosk.Exceptions.Screensavers
{
    public class KioskScreensaversCountException : ForbiddenAccessException
    {
        /// <summary>
        /// Fixed at 1000, and used only in this exception's dictionary, text and template values.
        /// </summary>
        private const int MaxScreensaverCountInDomain = 1000;

        /// <summary>
        /// The numbers are reported, not compared, here. For example, 995 present and 10 files
        /// gives a text citing 1000, 995 and 10, with the values passed to the template in
        /// placeholder order.
        /// </summary>
        public KioskScreensaversCountException(int availableScreensaverCount, int filesCount)
            : base(ErrorCodes.Kiosks.ScreensaversCount,
                   new Dictionary<string, object>
                   {
                       {"maxScreensaverCountInDomain", MaxScreensaverCountInDomain},
                       {"availableScreensaverCount", availableScreensaverCount},
                       {"filesCount", filesCount}
                   },
                   $"Максимальное количество заставок: {MaxScreensaverCountInDomain}, " +
                   $"уже загружено: {availableScreensaverCount}, " +
                   $"попытались загрузить дополнительные: {filesCount}",
                   LogLevel.Warning,
                   "Максимальное количество заставок: {maxScreensaverCountInDomain}, уже загружено: {availableScreensaverCount}, попытались загрузить дополнительные: {filesCount}",
                   MaxScreensaverCountInDomain,
                   availableScreensaverCount,
                   filesCount)
        {
        }
    }
}
