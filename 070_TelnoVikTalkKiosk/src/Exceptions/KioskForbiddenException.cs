/*
 * Reports that kiosks are unavailable to a domain user. It uses the base overload that takes just
 * a code, a fixed message and a log level, with no dictionary.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;

namespace TelnoVik.Talk.Kiosk.Exceptions
{
    public class KioskForbiddenException : ForbiddenAccessException
    {
        public KioskForbiddenException()
            : base(ErrorCodes.Kiosks.KioskForbidden,
                   "Киоски не доступны пользователю домена",
                   LogLevel.Warning)
        {
        }
    }
}
