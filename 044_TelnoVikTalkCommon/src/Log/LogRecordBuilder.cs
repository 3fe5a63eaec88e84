/*
 * Collects one structured log entry and writes it to an ILogger in one call. The entry holds a
 * severity, an optional exception, a message template, the template's positional parameters and a
 * set of named properties. Instances come only from the static Create methods and are extended
 * through fluent AddProperty and AddMessage calls. LogTo then emits the entry, attaching the
 * properties as a log context scope around the single Log call.
 */
using System.Text;

using Microsoft.Extensions.Logging;

namespace TelnoVik.Talk.Common.Log
{
    public class LogRecordBuilder
    {
        private readonly Dictionary<string, object?> _properties = new Dictionary<string, object?>();
        private readonly LogLevel _logLevel;
        private readonly Exception? _exception;
        private readonly StringBuilder _messageTemplateBuilder;
        private readonly List<object?> _messageParameters;

        public static LogRecordBuilder Create(LogLevel logLevel, string messageTemplate, params object?[] messageParameters)
        {
            return new LogRecordBuilder(logLevel, messageTemplate, messageParameters);
        }

        public static LogRecordBuilder Create(LogLevel logLevel, Exception ex, string messageTemplate, params object?[] messageParameters)
        {
            return new LogRecordBuilder(logLevel, ex, messageTemplate, messageParameters);
        }

        private LogRecordBuilder(LogLevel logLevel, string messageTemplate, object?[] messageParameters)
        {
            _logLevel = logLevel;
            _exception = null;
            _messageTemplateBuilder = new StringBuilder(messageTemplate);
            _messageParameters = [.. messageParameters];
        }

        private LogRecordBuilder(LogLevel logLevel, Exception exception, string messageTemplate, object?[]? messageParameters)
        {
            _logLevel = logLevel;
            _exception = exception;
            _messageTemplateBuilder = new StringBuilder(messageTemplate);
            // A null parameter array becomes an empty list, so AddMessage can always append to it.
            _messageParameters = [.. messageParameters ?? []];
        }

        public LogRecordBuilder AddProperty(string propertyName, object? propertyValue)
        {
            // Null values are dropped rather than stored, and a repeated name overwrites the
            // earlier value.
            if (propertyValue is not null)
                _properties[propertyName] = propertyValue;
            return this;
        }

        public LogRecordBuilder AddMessage(string messageTemplate, params object?[] messageParameters)
        {
            // Segments are joined with "; " and parameters are appended in order, so placeholders
            // stay positional across segments. For example, Create(Error, "User {id}", 5) followed
            // by AddMessage("{exceptionMessage}", "boom") gives "User {id}; {exceptionMessage}"
            // with [5, "boom"].
            if (_messageTemplateBuilder.Length > 0)
                _messageTemplateBuilder.Append("; ");
            _messageTemplateBuilder.Append(messageTemplate);
            _messageParameters.AddRange(messageParameters);
            return this;
        }

        public void LogTo(ILogger logger)
        {
            // Checking the level first skips building the scope, the string and the array when
            // nothing would be written.
            if (!logger.IsEnabled(_logLevel))
                return;
            using (LogContextScope.Create(_properties))
            {
                logger.Log(_logLevel, _exception, _messageTemplateBuilder.ToString(), _messageParameters.ToArray());
            }
        }
    }
}
