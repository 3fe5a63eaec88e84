/*
 * Wraps a caller's message for a temporary key generation failure. It derives straight from
 * TalkExceptionBase with code Kiosks.TempKeyGenerating and has no dictionary or template.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;

namespace TelnoVik.Talk.Kiosk.Exceptions.TempKeys
{
    public class KioskTempKeyGenerateException : TalkExceptionBase
    {
        public KioskTempKeyGenerateException(string message)
            : base(ErrorCodes.Kiosks.TempKeyGenerating,
                   message,
                   LogLevel.Warning)
        {
        }
    }
}
