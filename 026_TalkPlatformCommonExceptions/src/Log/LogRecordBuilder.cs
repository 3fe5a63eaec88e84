/*
 * Accumulates one structured log entry: a level, an optional exception, a message template that
 * can grow in pieces with its positional parameters, and named properties. Callers create it
 * through Create, chain AddProperty and AddMessage, and then call LogTo. LogTo writes a single
 * entry while the properties are pushed into a LogContextScope that is disposed right after the
 * call.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Microsoft.Extensions.Logging;

using Talk.Platform.Common.Logs;

namespace Talk.Platform.Common.Exceptions.Log;

public class LogRecordBuilder {
    private readonly Dictionary<string, object> _properties = new Dictionary<string, object>();
    private readonly LogLevel _logLevel;
    private readonly Exception _exception;
    private readonly StringBuilder _messageTemplateBuilder;
    private readonly List<object> _messageParameters;

    private LogRecordBuilder(LogLevel logLevel, string messageTemplate, object[] messageParameters) {
        _logLevel = logLevel;
        _exception = null;
        _messageTemplateBuilder = new StringBuilder(messageTemplate);
        _messageParameters = new List<object>(messageParameters);
    }

    private LogRecordBuilder(LogLevel logLevel, Exception exception, string messageTemplate, object[] messageParameters) {
        _logLevel = logLevel;
        _exception = exception;
        _messageTemplateBuilder = new StringBuilder(messageTemplate);
        // A null parameter array is replaced with an empty one before it is copied.
        _messageParameters = new List<object>(messageParameters ?? Array.Empty<object>());
    }

    public static LogRecordBuilder Create(LogLevel logLevel, string messageTemplate, params object[] messageParameters) {
        return new LogRecordBuilder(logLevel, messageTemplate, messageParameters);
    }

    public static LogRecordBuilder Create(LogLevel logLevel, Exception ex, string messageTemplate, params object[] messageParameters) {
        return new LogRecordBuilder(logLevel, ex, messageTemplate, messageParameters);
    }

    /// <summary>
    /// Null values are dropped rather than stored, and a repeated name overwrites the earlier
    /// value.
    /// </summary>
    public LogRecordBuilder AddProperty(string propertyName, object propertyValue) {
        if (propertyValue != null) {
            _properties[propertyName] = propertyValue;
        }

        return this;
    }

    public LogRecordBuilder AddMessage(string messageTemplate, params object[] messageParameters) {
        // The separator is added only when text already exists. For example, "Failed {Id}"
        // followed by "{exceptionMessage}" becomes "Failed {Id}; {exceptionMessage}", and the
        // parameters are appended in the same order so each placeholder stays matched to its
        // value.
        if (_messageTemplateBuilder.Length > 0) {
            _messageTemplateBuilder.Append("; ");
        }

        _messageTemplateBuilder.Append(messageTemplate);
        _messageParameters.AddRange(messageParameters);

        return this;
    }

    public void LogTo(ILogger logger) {
        // When the level is disabled, this returns early without building the message string, the
        // parameter array or the scope.
        if (!logger.IsEnabled(_logLevel)) {
            return;
        }

        using (Talk.Platform.Common.Logs.Log.LogContextScope.Create(_properties)) {
            logger.Log(_logLevel, _exception, _messageTemplateBuilder.ToString(), _messageParameters.ToArray());
        }
    }
}
