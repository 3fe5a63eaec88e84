/*
 * Reports a missing kiosk user as a NotFoundException. The user message is generic, and the id
 * appears only in the template value, with no dictionary.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;

namespace TelnoVik.Talk.Kiosk.Exceptions
{
    public class KioskUserNotFoundException : NotFoundException
    {
        public KioskUserNotFoundException(string kioskUserId)
            : base(ErrorCodes.Kiosks.KioskUserNotFound,
                   "Пользователь киоска не найден",
                   LogLevel.Warning,
                   "Пользователь киоска с ид {kioskUserId} не найден",
                   kioskUserId)
        {
        }
    }
}
