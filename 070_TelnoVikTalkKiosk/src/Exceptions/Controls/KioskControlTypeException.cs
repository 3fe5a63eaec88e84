/*
 * Reports a rejected kiosk control type as a BadRequestException with code Kiosks.ControlType. It
 * carries the type in the parameter dictionary, the message text and the placeholder template.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;

namespace TelnoVik.Talk.Kiosk.Exceptions.Controls
{
    public class KioskControlTypeException : BadRequestException
    {
        /// <summary>
        /// The one argument fills the dictionary, the interpolated text and the template's value.
        /// </summary>
        public KioskControlTypeException(string kioskControlType)
            : base(ErrorCodes.Kiosks.ControlType,
                   new Dictionary<string, object> {{"kioskControlType", kioskControlType}},
                   $"Не удалось задать элемент управления с типом {kioskControlType}",
                   LogLevel.Warning,
                   "Не удалось задать элемент управления с типом {kioskControlType}",
                   kioskControlType)
        {
        }
    }
}
