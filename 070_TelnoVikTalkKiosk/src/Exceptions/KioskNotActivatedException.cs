/*
 * Reports a kiosk that has not been activated as an UnprocessableEntityException with code
 * Kiosks.DaemonNotActivated. kioskKey fills the dictionary, the message and the template value.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;

namespace TelnoVik.Talk.Kiosk.Exceptions
{
    public class KioskNotActivatedException : UnprocessableEntityException
    {
        public KioskNotActivatedException(string kioskKey)
            : base(ErrorCodes.Kiosks.DaemonNotActivated,
                   new Dictionary<string, object> {{"kioskKey", kioskKey}},
                   $"Киоск {kioskKey} не активирован",
                   LogLevel.Warning,
                   "Киоск {kioskKey} не активирован",
                   kioskKey)
        {
        }
    }
}
