/*
 * Reports that group groupKey cannot be placed inside group parentKey, as a ConflictException with
 * code Kiosks.GroupCycle.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;

namespace TelnoVik.Talk.Kiosk.Exceptions.Groups
{
    public class KioskGroupCycleException : ConflictException
    {
        /// <summary>
        /// Both keys go into the dictionary and the text. The trailing values are passed in
        /// placeholder order, groupKey then parentKey, so swapping the arguments would mislabel
        /// them.
        /// </summary>
        public KioskGroupCycleException(string groupKey, string parentKey)
            : base(ErrorCodes.Kiosks.GroupCycle,
                   new Dictionary<string, object>
                   {
                       {"groupKey", groupKey},
                       {"parentKey", parentKey}
                   },
                   $"Группа {groupKey} не может быть добавлена в группу {parentKey}",
                   LogLevel.Warning,
                   "Группа {groupKey} не может быть добавлена в группу {parentKey}",
                   groupKey, parentKey)
        {
        }
    }
}
