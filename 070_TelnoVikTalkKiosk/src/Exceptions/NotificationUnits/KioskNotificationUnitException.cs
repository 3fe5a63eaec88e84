/*
 * Reports an error while handling a notification unit as a ConflictException with code
 * Kiosks.NotificationUnit. The unit object itself goes into the dictionary and the template
 * values.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;
using TelnoVik.Talk.Platform.UserDomains.Domain;

namespace TelnoVik.Talk.Kiosk.Exceptions.NotificationUnits;

public class KioskNotificationUnitException : ConflictException
{
    /// <summary>
    /// A non-null message replaces the default text, which otherwise interpolates the unit into the
    /// string.
    /// </summary>
    public KioskNotificationUnitException(KioskNotificationUnit notificationUnit, string message = null)
        : base(ErrorCodes.Kiosks.NotificationUnit,
               new Dictionary<string, object>
               {
                   {"notificationUnit", notificationUnit}
               },
               message ?? $"Ошибка при работе с юнитом уведомления {notificationUnit}",
               LogLevel.Warning,
               "Ошибка при работе с юнитом уведомления {notificationUnit}",
               notificationUnit)
    {
    }
}
