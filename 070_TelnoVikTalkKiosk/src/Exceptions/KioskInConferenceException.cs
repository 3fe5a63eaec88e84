/*
 * Reports that a kiosk is in a conference as an UnprocessableEntityException with code
 * Kiosks.DaemonInConference. kioskKey goes into the dictionary, the message and the template.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;

namespace TelnoVik.Talk.Kiosk.Exceptions
{
    public class KioskInConferenceException : UnprocessableEntityException
    {
        /// <summary>
        /// Message and template share the same wording.
        /// </summary>
        public KioskInConferenceException(string kioskKey)
            : base(ErrorCodes.Kiosks.DaemonInConference,
                   new Dictionary<string, object> {{"kioskKey", kioskKey}},
                   $"Киоск {kioskKey} находится в конференции",
                   LogLevel.Warning,
                   "Киоск {kioskKey} находится в конференции",
                   kioskKey)
        {
        }
    }
}
