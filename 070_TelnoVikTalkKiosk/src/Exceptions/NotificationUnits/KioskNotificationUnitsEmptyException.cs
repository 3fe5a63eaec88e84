/*
 * Reports that the field named by fieldName must be given, as a BadRequestException with code
 * Kiosks.NotificationUnitsEmpty. The name goes into the dictionary, the text and the template.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;

namespace TelnoVik.Talk.Kiosk.Exceptions.NotificationUnits;

public class KioskNotificationUnitsEmptyException : BadRequestException
{
    public KioskNotificationUnitsEmptyException(string fieldName)
        : base(ErrorCodes.Kiosks.NotificationUnitsEmpty,
               new Dictionary<string, object> {{"fieldName", fieldName}},
               $"{fieldName} должны быть указаны",
               LogLevel.Warning,
               "{fieldName} должны быть указаны",
               fieldName)
    {
    }
}
