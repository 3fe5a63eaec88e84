/*
 * Reports a tariff problem as a BadRequestException with code Kiosks.WrongTariff. The caller's
 * message is passed both as the text and as the template, with no dictionary.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;

namespace TelnoVik.Talk.Kiosk.Exceptions;

public class KioskTariffException : BadRequestException
{
    public KioskTariffException(string message)
        : base(
            ErrorCodes.Kiosks.WrongTariff,
            message,
            LogLevel.Warning,
            message
        )
    {
    }
}
