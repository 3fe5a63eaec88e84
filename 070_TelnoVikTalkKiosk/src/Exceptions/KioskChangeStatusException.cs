/*
 * Signals a conflict when a kiosk's status cannot be changed to a requested value. The kiosk id,
 * the requested status and the current status travel with the exception as named details and
 * inside the message.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;

namespace TelnoVik.Talk.Kiosk.Exceptions;

public class KioskChangeStatusException : ConflictException
{
    /// <summary>
    /// The same three values are used three ways: in a details dictionary keyed by name, in an
    /// interpolated message, and as arguments for a structured log template written at Warning
    /// level. The argument array order must match the template placeholders.
    /// </summary>
    public KioskChangeStatusException(string kioskId, string status, string currentStatus)
        : base(ErrorCodes.Kiosks.ChangeStatus, new Dictionary<string, object?>
                                               {
                                                   {"kioskId", kioskId},
                                                   {"status", status},
                                                   {"currentStatus", currentStatus},
                                               }, $"Не удалось обновить статус киоска {kioskId} на {status}, текущий статус {currentStatus}",
               LogLevel.Warning, "Не удалось обновить статус киоска {kioskId} на {status}, текущий статус {currentStatus}", new object[] {kioskId, status, currentStatus})
    {
    }
}
