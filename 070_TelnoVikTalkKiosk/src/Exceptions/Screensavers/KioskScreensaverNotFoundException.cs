/*
 * Reports a missing screensaver as a NotFoundException with code Kiosks.ScreensaverNotFound.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;

namespace TelnoVik.Talk.Kiosk.Exceptions.Screensavers
{
    public class KioskScreensaverNotFoundException : NotFoundException
    {
        /// <summary>
        /// The dictionary key is screensaverKey while the template placeholder is
        /// kioskScreensaverKey; both receive the same value.
        /// </summary>
        public KioskScreensaverNotFoundException(string screensaverKey)
            : base(ErrorCodes.Kiosks.ScreensaverNotFound,
                   new Dictionary<string, object> {{"screensaverKey", screensaverKey}},
                   $"Заставка {screensaverKey} не найдена",
                   LogLevel.Warning,
                   "Заставка {kioskScreensaverKey} не найдена",
                   screensaverKey)
        {
            // Kept as a property so callers can read the key directly.
            ScreensaverKey = screensaverKey;
        }

        public string ScreensaverKey { get; }
    }
}
