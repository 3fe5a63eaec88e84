/*
 * Reports an already activated kiosk as an EntityAlreadyExistsException with code
 * Kiosks.DaemonAlreadyActivated.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;

namespace TelnoVik.Talk.Kiosk.Exceptions
{
    public class KioskDaemonAlreadyActivatedException : EntityAlreadyExistsException

    {
        /// <summary>
        /// The user message and the template word it differently, one stating the kiosk is
        /// activated and the other naming the key; both carry the same kioskKey.
        /// </summary>
        public KioskDaemonAlreadyActivatedException(string kioskKey)
            : base(ErrorCodes.Kiosks.DaemonAlreadyActivated,
                   new Dictionary<string, object> {{"kioskKey", kioskKey}},
                   $"Киоск уже активирован {kioskKey}",
                   LogLevel.Warning,
                   "Киоск с ключом {kioskKey} уже активирован",
                   kioskKey)
        {
        }
    }
}
