/*
 * Reports a failed update of kiosk data as a ConflictException with code Kiosks.UpdateFailed,
 * keyed by kioskId in the dictionary, the text and the template.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;

namespace TelnoVik.Talk.Kiosk.Exceptions
{
    public class KioskUpdateException : ConflictException
    {
        public KioskUpdateException(string kioskId)
            : base(ErrorCodes.Kiosks.UpdateFailed,
                   new Dictionary<string, object> {{"kioskId", kioskId}},
                   $"Ошибка при обновлении данных киоска {kioskId}",
                   LogLevel.Warning,
                   "Ошибка при обновлении данных киоска {kioskId}",
                   kioskId)
        {
        }
    }
}
