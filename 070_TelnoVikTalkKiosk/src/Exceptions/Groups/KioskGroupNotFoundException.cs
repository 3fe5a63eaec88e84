/*
 * Reports a missing kiosk group as a NotFoundException with code Kiosks.GroupNotFound.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;

namespace TelnoVik.Talk.Kiosk.Exceptions.Groups
{
    public class KioskGroupNotFoundException : NotFoundException
    {
        public KioskGroupNotFoundException(string groupKey)
            : base(ErrorCodes.Kiosks.GroupNotFound,
                   new Dictionary<string, object> {{"groupKey", groupKey}},
                   $"Группа киоска не найдена: {groupKey}",
                   LogLevel.Warning,
                   "Группа киоска не найдена: {groupKey}",
                   groupKey)
        {
            // Also kept as a public read-only property, so a catch block can read the key without
            // parsing the dictionary or the message.
            GroupKey = groupKey;
        }

        public string GroupKey { get; }
    }
}
