/*
 * Conflict error for a failed gadget update. Besides the message and the Warning-level log
 * template, it passes the gadget id in a data dictionary under the key kioskGadgetId.
 */
using System.Collections.Generic;

using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;

namespace TelnoVik.Talk.Kiosk.Gadget.Exceptions;

public class KioskGadgetUpdateException : ConflictException
{
    public KioskGadgetUpdateException(string kioskGadgetId)
        : base(ErrorCodes.Kiosks.GadgetUpdateFailed, new Dictionary<string, object> {{"kioskGadgetId", kioskGadgetId}}, $"Ошибка при обновлении данных гаджета киоска {kioskGadgetId}", LogLevel.Warning, "Ошибка при обновлении данных гаджета киоска {kioskGadgetId}", kioskGadgetId)
    {
    }
}
