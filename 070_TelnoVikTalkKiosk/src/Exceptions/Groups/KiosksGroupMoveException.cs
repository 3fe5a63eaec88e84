/*
 * Reports a failure to move the selected kiosks into a group as a ConflictException with code
 * Kiosks.GroupMove. The target groupKey goes into the dictionary, the text and the template.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;

namespace TelnoVik.Talk.Kiosk.Exceptions.Groups;

public class KiosksGroupMoveException : ConflictException
{
    public KiosksGroupMoveException(string groupKey)
        : base(ErrorCodes.Kiosks.GroupMove,
               new Dictionary<string, object> { { "groupKey", groupKey } },
               $"Ошибка при перемещении выбранных киосков в группу {groupKey}",
               LogLevel.Warning,
               "Ошибка при перемещении выбранных киосков в группу {groupKey}",
               groupKey)
    {
    }
}
