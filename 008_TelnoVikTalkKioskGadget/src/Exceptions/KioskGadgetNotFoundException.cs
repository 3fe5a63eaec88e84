/*
 * Not-found error for a kiosk gadget that puts the gadget reference into both the message and the
 * structured log template, logged at Warning level.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;

namespace TelnoVik.Talk.Kiosk.Gadget.Exceptions;

public class KioskGadgetNotFoundException : NotFoundException
{
    public KioskGadgetNotFoundException(string kioskGadgetRef)
        : base(ErrorCodes.Kiosks.GadgetNotFound, $"Киоск-гаджет {kioskGadgetRef} не найден", LogLevel.Warning, "Киоск-гаджет {kioskGadgetRef} не найден", kioskGadgetRef)
    {
    }
}
