/*
 * Reports a missing kiosk as a NotFoundException with code Kiosks.DaemonNotFound, identified by
 * kioskRef.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;

namespace TelnoVik.Talk.Kiosk.Exceptions
{
    public class KioskDaemonNotFoundException : NotFoundException
    {
        /// <summary>
        /// A non-null message replaces only the user-facing text; the template and the dictionary
        /// still use kioskRef.
        /// </summary>
        public KioskDaemonNotFoundException(string kioskRef, string message = null)
            : base(ErrorCodes.Kiosks.DaemonNotFound,
                   new Dictionary<string, object> {{"kioskRef", kioskRef}},
                   message ?? $"Киоск {kioskRef} не найден",
                   LogLevel.Warning,
                   "Киоск {kioskRef} не найден",
                   kioskRef)
        {
        }
    }
}
