/*
 * Reports that ending an event is unavailable for a kiosk, as a ForbiddenAccessException with code
 * Kiosks.CheckOutDisabled. The kiosk key fills the dictionary, the message and the template value.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;

namespace TelnoVik.Talk.Kiosk.Exceptions
{
    public class KioskCheckOutDisabledException : ForbiddenAccessException
    {
        public KioskCheckOutDisabledException(string kioskKey)
            : base(ErrorCodes.Kiosks.CheckOutDisabled,
                   new Dictionary<string, object> {{"kioskKey", kioskKey}},
                   $"Завершение события недоступно для киоска {kioskKey}",
                   LogLevel.Warning,
                   "Завершение события недоступно для киоска {kioskKey}",
                   kioskKey)
        {
        }
    }
}
