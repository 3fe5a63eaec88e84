/*
 * Reports a blocked kiosk as a BadRequestException with code Kiosks.DaemonDisabled.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;

namespace TelnoVik.Talk.Kiosk.Exceptions
{
    public class KioskDisabledException : BadRequestException
    {
        /// <summary>
        /// Passing message overrides the default text. With null you get the stock "blocked" text
        /// with the key, while the template always keeps the stock wording.
        /// </summary>
        public KioskDisabledException(string kioskKey, string message = null)
            : base(ErrorCodes.Kiosks.DaemonDisabled,
                   new Dictionary<string, object> {{"kioskKey", kioskKey}},
                   message ?? $"Киоск {kioskKey} заблокирован",
                   LogLevel.Warning,
                   "Киоск {kioskKey} заблокирован",
                   kioskKey)
        {
        }
    }
}
