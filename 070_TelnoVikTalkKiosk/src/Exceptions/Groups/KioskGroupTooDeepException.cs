/*
 * Reports group nesting deeper than allowed as a ConflictException. The limit arrives as maxDeep
 * and is stored boxed in the dictionary and written into the message.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;

namespace TelnoVik.Talk.Kiosk.Exceptions.Groups
{
    public class KioskGroupTooDeepException : ConflictException
    {
        /// <summary>
        /// Only reports the limit it is given.
        /// </summary>
        public KioskGroupTooDeepException(int maxDeep)
            : base(ErrorCodes.Kiosks.GroupTooDeep,
                   new Dictionary<string, object> {{"maxDeep", maxDeep}},
                   $"Большая вложенность групп, максимальная вложенность: {maxDeep}",
                   LogLevel.Warning,
                   "Большая вложенность групп, максимальная вложенность: {maxDeep}",
                   maxDeep)
        {
        }
    }
}
