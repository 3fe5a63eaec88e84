/*
 * Reports a failure to apply chosen settings to a list of kiosks as a ConflictException, with a
 * fixed message and no parameters or dictionary.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;

namespace TelnoVik.Talk.Kiosk.Exceptions
{
    public class KioskMassUpdateException : ConflictException
    {
        public KioskMassUpdateException()
            : base(ErrorCodes.Kiosks.MassUpdate,
                   "Ошибка при применении выбранных настроек к списку киосков",
                   LogLevel.Warning)
        {
        }
    }
}
