/*
 * Reports that a kiosk connection code is no longer current, as an UnprocessableEntityException
 * with code Kiosks.TempKeyExpired. The code appears in the text and the template, but no
 * dictionary is built.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;

namespace TelnoVik.Talk.Kiosk.Exceptions.TempKeys
{
    public class KioskTempKeyExpiredException : UnprocessableEntityException
    {
        public KioskTempKeyExpiredException(string kioskCode)
            : base(ErrorCodes.Kiosks.TempKeyExpired,
                   $"Код {kioskCode} для подключения к киоску не актуален",
                   LogLevel.Warning,
                   "Код {kioskCode} для подключения к киоску не актуален",
                   kioskCode)
        {
        }
    }
}
