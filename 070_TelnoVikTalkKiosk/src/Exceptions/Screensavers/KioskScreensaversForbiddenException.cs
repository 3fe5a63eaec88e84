/*
 * Reports that kiosk screensavers are unavailable in the current domain, as a
 * ForbiddenAccessException with a fixed message, no dictionary and no template values.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;

namespace TelnoVik.Talk.Kiosk.Exceptions.Screensavers
{
    public class KioskScreensaversForbiddenException : ForbiddenAccessException
    {
        public KioskScreensaversForbiddenException()
            : base(ErrorCodes.Kiosks.ScreensaversForbidden,
                   "Заставки для киосков не доступны в текущем домене",
                   LogLevel.Warning)
        {
        }
    }
}
