/*
 * Bad-request error for a gadget of Unknown type. The optional id and the Unknown value fill both
 * the message and the log template, so a null id shows as empty quotes.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;
using TelnoVik.Talk.Kiosk.Gadget.Domain;

namespace TelnoVik.Talk.Kiosk.Gadget.Exceptions;

public class KioskGadgetUnknownTypeException : BadRequestException
{
    public KioskGadgetUnknownTypeException(string id = null)
        : base(ErrorCodes.Kiosks.GadgetUnknownType, $"Тип гаджета киоска '{id}' - {KioskGadgetType.Unknown}", LogLevel.Warning, "Тип гаджета киоска '{id}' - {kioskGadgetType}", id, KioskGadgetType.Unknown)
    {
    }
}
