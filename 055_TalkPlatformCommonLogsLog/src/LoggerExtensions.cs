/*
 * Adds a WithContext extension that wraps any ILogger in a ContextLogger carrying the given
 * dictionary.
 */
using System.Collections.Generic;
using Microsoft.Extensions.Logging;

namespace Talk.Platform.Common.Logs.Log;

public static class LoggerExtensions
{
    public static ILogger WithContext(
        this ILogger logger,
        Dictionary<string, object> context
    )
    {
        // An existing ContextLogger is unwrapped: its BaseLogger and Context are passed on, so
        // ContextLoggers are not nested inside each other.
        if (logger is ContextLogger contextLogger)
        {
            return new ContextLogger(
                context,
                contextLogger.BaseLogger,
                contextLogger.Context
            );
        }
        else
        {
            // A plain logger has no earlier context, so null is passed.
            return new ContextLogger(
                context,
                logger,
                null
            );
        }
    }
}
