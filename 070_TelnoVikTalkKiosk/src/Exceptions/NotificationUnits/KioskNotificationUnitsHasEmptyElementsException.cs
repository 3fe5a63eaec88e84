/*
 * Reports that some element of the named field is empty, as a BadRequestException with code
 * Kiosks.NotificationUnitsHasEmptyElements. fieldName fills the dictionary, the message and the
 * template value.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;

namespace TelnoVik.Talk.Kiosk.Exceptions.NotificationUnits;

public class KioskNotificationUnitsHasEmptyElementsException : BadRequestException
{
    public KioskNotificationUnitsHasEmptyElementsException(string fieldName)
        : base(ErrorCodes.Kiosks.NotificationUnitsHasEmptyElements,
               new Dictionary<string, object> {{"fieldName", fieldName}},
               $"Каждый элемент {fieldName} не должен быть пустым",
               LogLevel.Warning,
               "Каждый элемент {fieldName} не должен быть пустым",
               fieldName)
    {
    }
}
