/*
 * Reports an unknown kiosk connection code as a NotFoundException with code
 * Kiosks.TempKeyNotFound. The code goes into the text and the template only, with no dictionary.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;

namespace TelnoVik.Talk.Kiosk.Exceptions.TempKeys
{
    public class KioskTempKeyNotFoundException : NotFoundException
    {
        public KioskTempKeyNotFoundException(string kioskCode)
            : base(ErrorCodes.Kiosks.TempKeyNotFound,
                   $"Код {kioskCode} для подключения к киоску не найден ",
                   LogLevel.Warning,
                   "Код {kioskCode} для подключения к киоску не найден ",
                   kioskCode)
        {
        }
    }
}
