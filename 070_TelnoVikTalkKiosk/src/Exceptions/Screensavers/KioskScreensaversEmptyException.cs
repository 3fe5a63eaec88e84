/*
 * Reports an upload whose screensavers lack the form key formName, as a BadRequestException that
 * also states the request size limit in megabytes.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;

namespace TelnoVik.Talk.Kiosk.Exceptions.Screensavers
{
    public class KioskScreensaversEmptyException : BadRequestException
    {
        /// <summary>
        /// Both arguments go into the dictionary, the text and the template. For example, formName
        /// "files" with limit 50 yields a text naming key "files" and a 50 MB limit.
        /// </summary>
        public KioskScreensaversEmptyException(string formName, int requestSizeLimitMb)
            : base(ErrorCodes.Kiosks.ScreensaversEmpty,
                   new Dictionary<string, object> {{"formName", formName}, {"requestSizeLimitMb", requestSizeLimitMb}},
                   $"Загружаемые заставки должны иметь ключ {formName}. Максимальный размер запроса: {requestSizeLimitMb} МБ",
                   LogLevel.Warning,
                   "Загружаемые заставки должны иметь ключ {formName}. Максимальный размер запроса: {requestSizeLimitMb} МБ",
                   formName, requestSizeLimitMb)
        {
        }
    }
}
