/*
 * Reports a kiosk that already exists as an EntityAlreadyExistsException with code
 * Kiosks.DaemonAlreadyExists.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;

namespace TelnoVik.Talk.Kiosk.Exceptions
{
    public class KioskDaemonAlreadyExistsException : EntityAlreadyExistsException

    {
        /// <summary>
        /// kioskKey fills the dictionary, the message and the template; only the wording of the two
        /// texts differs.
        /// </summary>
        public KioskDaemonAlreadyExistsException(string kioskKey)
            : base(ErrorCodes.Kiosks.DaemonAlreadyExists,
                   new Dictionary<string, object> {{"kioskKey", kioskKey}},
                   $"Киоск уже существует {kioskKey}",
                   LogLevel.Warning,
                   "Киоск с ключом {kioskKey} уже существует",
                   kioskKey)
        {
        }
    }
}
