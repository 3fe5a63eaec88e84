/*
 * Adds WithContext to ILogger; on a logger that already has context, it wraps the same base logger
 * with merged values, so prefixes never stack and new keys win.
 */
using System.Collections.Generic;

using Microsoft.Extensions.Logging;

using TelnoVik.Talk.Common.Log;

namespace TelnoVik.Talk.Common.Logs.Log
{
    public static class LoggerExtensions
    {
        public static ILogger WithContext(this ILogger logger, Dictionary<string, object> context)
        {
            if (logger is ContextLogger contextLogger)
                return new ContextLogger(context, contextLogger.BaseLogger, contextLogger.Context);

            return new ContextLogger(context, logger, null);
        }
    }
}
