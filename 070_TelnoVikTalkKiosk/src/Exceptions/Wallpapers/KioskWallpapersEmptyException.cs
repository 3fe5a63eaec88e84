/*
 * Reports an upload whose wallpapers lack the form key formName, as a BadRequestException that
 * also states the request size limit in megabytes.
 */
using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.ErrorCodes;
using Talk.Platform.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;

namespace TelnoVik.Talk.Kiosk.Exceptions.Wallpapers
{
    public class KioskWallpapersEmptyException : BadRequestException
    {
        /// <summary>
        /// formName and requestSizeLimitMb go into the dictionary, the text and the template; for
        /// example, a limit of 20 puts "20 MB" into the message.
        /// </summary>
        public KioskWallpapersEmptyException(string formName, int requestSizeLimitMb)
            : base(ErrorCodes.Kiosks.WallpapersEmpty,
                   new Dictionary<string, object> {{"formName", formName}, {"requestSizeLimitMb", requestSizeLimitMb}},
                   $"Загружаемые фоны должны иметь ключ {formName}. Максимальный размер запроса: {requestSizeLimitMb} МБ",
                   LogLevel.Warning,
                   "Загружаемые фоны должны иметь ключ {formName}. Максимальный размер запроса: {requestSizeLimitMb} МБ",
                   formName, requestSizeLimitMb)
        {
        }
    }
}
