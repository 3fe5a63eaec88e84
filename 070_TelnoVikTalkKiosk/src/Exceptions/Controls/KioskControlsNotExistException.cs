/*
 * Reports control ids that do not exist as a ConflictException. The raw id array goes into the
 * dictionary, and a comma-joined copy goes into the message and the template value.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;

namespace TelnoVik.Talk.Kiosk.Exceptions.Controls
{
    public class KioskControlsNotExistException : ConflictException
    {
        /// <summary>
        /// string.Join runs twice; ["a","b"] becomes "a, b", and a null array throws before the
        /// base constructor runs.
        /// </summary>
        public KioskControlsNotExistException(string[] notExistControlIds)
            : base(ErrorCodes.Kiosks.ControlsNotExist,
                   new Dictionary<string, object> {{"controlIds", notExistControlIds}},
                   $"Элементы управления с указанными идентификаторами не существуют ({string.Join(", ", notExistControlIds)})",
                   LogLevel.Warning,
                   "Элементы управления с указанными идентификаторами не существуют ({controlIdsString})",
                   string.Join(", ", notExistControlIds))
        {
        }
    }
}
